/*
 * Game-wide settings: level counts and content paths, storage container names, the player limit,
 * keyboard and gamepad bindings, and gravity. All of them are constants except LevelsInTrial,
 * which is a mutable static and can be changed at run time.
 */
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    static class Stats
    {
        public const int WidthSplit = 4;
        public const int HeightSplit = 2;
        public const int LevelsTotal = 50;
        public const string LevelFilePathStd = "Content/Levels/";
        public const string StorageContainerForLevel = "Levels";
        public const string StorageContainerForSavedGames = "Saves";
        public const string StorageContainerForSettings = "Settings";
        public const string SaveFileName = "";
        public const int MaxPlayers = 4;

        public const Keys KeyUp = Keys.Up;
        public const Keys KeyDown = Keys.Down;
        public const Keys KeyLeft = Keys.Left;
        public const Keys KeyRight = Keys.Right;
        /// <summary>
        /// The keyboard alternatives repeat the primary arrow keys, so both bindings produce the
        /// same keys.
        /// </summary>
        public const Keys KeyUpAlternative = Keys.Up;
        public const Keys KeyDownAlternative = Keys.Down;
        public const Keys KeyLeftAlternative = Keys.Left;
        public const Keys KeyRightAlternative = Keys.Right;

        public const Buttons ButtonUp = Buttons.DPadUp;
        public const Buttons ButtonDown = Buttons.DPadDown;
        public const Buttons ButtonLeft = Buttons.DPadLeft;
        public const Buttons ButtonRight = Buttons.DPadRight;
        /// <summary>
        /// The gamepad alternatives map the same four directions to the left thumbstick.
        /// </summary>
        public const Buttons ButtonUpAlternative = Buttons.LeftThumbstickUp;
        public const Buttons ButtonDownAlternative = Buttons.LeftThumbstickDown;
        public const Buttons ButtonLeftAlternative = Buttons.LeftThumbstickLeft;
        public const Buttons ButtonRightAlternative = Buttons.LeftThumbstickRight;

        /// <summary>
        /// Gravity acts along Y only; the X component is zero.
        /// </summary>
        public const float GravityX = 0f;
        public const float GravityY = 500f;

        public static int LevelsInTrial = 8;
    }
}
