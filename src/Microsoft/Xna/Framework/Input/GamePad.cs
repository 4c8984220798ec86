namespace Microsoft.Xna.Framework.Input
{
    public static class GamePad
    {
        internal static GamePadState GetState(PlayerIndex playerIndex)
        {
            return new GamePadState();
        }
    }

    public class GamePadState
    {
        bool debug = false;

        public GamePadThumbSticks ThumbSticks { get { return new GamePadThumbSticks(); } }

        public GamePadButtons Buttons { get { return new GamePadButtons(); } }

        /// <summary>
        /// Always false, as is IsButtonUp, so code that waits on either check never sees a change.
        /// </summary>
        internal bool IsButtonDown(Buttons buttons)
        {
            if (debug)
                UnityEngine.Debug.Log("GamePadState:IsButtonDown");

            return false;
        }
        //
        // Summary:
        //     Indicates the specified button is in the up position.
        //
        // Parameters:
        //   button:
        //     The button to check for an up position.
        //
        // Returns:
        //     true if the specified button is up; otherwise, false.
        internal bool IsButtonUp(Buttons buttons)
        {
            if (debug)
                UnityEngine.Debug.Log("GamePadState:IsButtonUp");

            return false;

        }

        public bool IsConnected;
    }
}
