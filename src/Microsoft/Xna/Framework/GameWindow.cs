/*
 * The window the game draws into; the game only asks it which way the display is held.
 */
namespace Microsoft.Xna.Framework
{
    public abstract class GameWindow
    {
        public abstract DisplayOrientation CurrentOrientation { get; }
    }
}
