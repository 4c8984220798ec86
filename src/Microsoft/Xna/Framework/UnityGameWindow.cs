/*
 * The game window on Unity: it reads the orientation from the screen's current size each time it
 * is asked.
 */
namespace Microsoft.Xna.Framework
{
    using UnityEngine;

    public class UnityGameWindow : GameWindow
    {
        /// <summary>
        /// Portrait when the screen is taller than wide, otherwise landscape, e.g. 480x800 gives
        /// Portrait and 800x480 LandscapeLeft.
        /// </summary>
        public override DisplayOrientation CurrentOrientation
        {
            get
            {
                if (Screen.height > Screen.width)
                {
                    return DisplayOrientation.Portrait;
                }
                return DisplayOrientation.LandscapeLeft;
            }
        }
    }
}
