/*
 * Game pad buttons the game names; on the phone only Back (the hardware back key) is ever pressed.
 */
namespace Microsoft.Xna.Framework.Input
{
    public enum Buttons
    {
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
        Back,
        LeftThumbstickUp,
        LeftThumbstickDown,
        LeftThumbstickLeft,
        LeftThumbstickRight,
    }
}
