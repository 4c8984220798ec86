/*
 * Game pad buttons; on the phone only Back exists (the hardware back key).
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
