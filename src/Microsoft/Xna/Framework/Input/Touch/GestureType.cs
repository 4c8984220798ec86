/*
 * Gesture kinds, one bit each so that several can be enabled together.
 */
namespace Microsoft.Xna.Framework.Input.Touch
{
    using System;

    [Flags]
    public enum GestureType
    {
        Tap = 1,
        DoubleTap = 2,
        Hold = 4,
        FreeDrag = 32,
        Pinch = 64,
        Flick = 128,
    }
}
