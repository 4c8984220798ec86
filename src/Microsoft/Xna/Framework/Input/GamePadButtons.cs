/*
 * Game pad button and thumb stick states; the phone has no game pad, so they hold nothing.
 */
namespace Microsoft.Xna.Framework.Input
{
    public struct GamePadButtons
    {
    }

    public struct GamePadThumbSticks
    {
    }
}
