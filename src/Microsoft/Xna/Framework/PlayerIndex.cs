/*
 * Which controller a screen listens to; a phone has one player.
 */
namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex
    {
        One = 0,
    }
}
