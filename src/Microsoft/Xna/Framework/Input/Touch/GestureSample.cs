using System;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public struct GestureSample
    {
        //
        // Fields
        //
        // Summary:
        //     Gets first touch point delta from previous location.
        public Vector2 Delta;
        //
        // Summary:
        //     Gets the second touch point delta from previous location.
        public Vector2 Delta2;

        public GestureType GestureType;
        //
        // Summary:
        //     Gets the first touch point location and is always valid.
        public Vector2 Position;
        //
        // Summary:
        //     Gets the second touch point location.
        public Vector2 Position2;

        //
        // Constructors
        public GestureSample(GestureType gestureType, TimeSpan timestamp, Vector2 position, Vector2 position2, Vector2 delta, Vector2 delta2)
        {
            Delta = delta;
            Delta2 = delta2;
            GestureType = gestureType;
            Position = position;
            Position2 = position2;
        }

        //
        // Methods
        public TimeSpan Timestamp()
        {
            UnityEngine.Debug.Log("GestureSample.Timestamp");
            return TimeSpan.MaxValue;
        }
    }
}
