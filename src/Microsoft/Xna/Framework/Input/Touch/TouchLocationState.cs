/*
 * State of a touch point; TouchLocation reports every touch it sees as Pressed.
 */
namespace Microsoft.Xna.Framework.Input.Touch
{
    public enum TouchLocationState
    {
        Pressed,
    }
}
