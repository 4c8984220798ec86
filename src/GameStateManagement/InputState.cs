using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// The input of one frame, read once by the ScreenManager and handed to the screen that has
    /// the focus: the touch points, every gesture recognized since the last frame, and the phone's
    /// back key.
    /// </summary>
    public class InputState
    {
        /// <summary>
        /// The touch points of this frame (Count and the indexer; enumeration yields nothing).
        /// </summary>
        public TouchCollection TouchState;

        /// <summary>
        /// Every gesture read from the touch panel this frame, oldest first.
        /// </summary>
        public readonly List<GestureSample> Gestures = new List<GestureSample>();

        bool backKeyPressed;

        /// <summary>
        /// Reads the frame's input. Gestures not read here would pile up in the touch panel, so
        /// all of them are taken.
        /// </summary>
        public void Update()
        {
            TouchState = TouchPanel.GetState();

            Gestures.Clear();
            while (TouchPanel.IsGestureAvailable)
            {
                Gestures.Add(TouchPanel.ReadGesture());
            }

            // The phone's back key is Unity's Escape key (Android's back button arrives as
            // Escape).
            backKeyPressed = UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape);
        }

        /// <summary>
        /// True on the frame the button goes down. Only the phone's back key exists here, so
        /// Buttons.Back is the only button that is ever pressed. The player who pressed it is the
        /// controlling player, or player one when any player is accepted.
        /// </summary>
        public bool IsNewButtonPress(Buttons button, PlayerIndex? controllingPlayer, out PlayerIndex playerIndex)
        {
            playerIndex = controllingPlayer ?? PlayerIndex.One;

            return button == Buttons.Back && backKeyPressed;
        }
    }
}
