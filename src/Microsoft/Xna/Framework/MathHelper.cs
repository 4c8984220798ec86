/*
 * Float helpers of the framework's math: angle constants and conversions, clamping and
 * interpolation.
 */
namespace Microsoft.Xna.Framework
{
    using System;

    public static class MathHelper
    {
        public const float Pi = (float)Math.PI;
        public const float PiOver2 = (float)(Math.PI / 2.0);
        public const float PiOver4 = (float)(Math.PI / 4.0);
        private const float TwoPi = (float)(Math.PI * 2.0);

        /// <summary>
        /// Returns the bound itself when value lies outside it, so an exact comparison with the
        /// bound afterwards holds.
        /// </summary>
        public static float Clamp(float value, float min, float max)
        {
            if (value > max)
            {
                return max;
            }
            if (value < min)
            {
                return min;
            }
            return value;
        }

        public static float Distance(float value1, float value2)
        {
            return Math.Abs(value1 - value2);
        }

        public static float Lerp(float value1, float value2, float amount)
        {
            return value1 + (value2 - value1) * amount;
        }

        public static float ToDegrees(float radians)
        {
            return radians * (180f / Pi);
        }

        public static float ToRadians(float degrees)
        {
            return degrees * (Pi / 180f);
        }

        /// <summary>
        /// Brings an angle into -Pi..Pi (Pi included), e.g. 3/2 Pi becomes -1/2 Pi.
        /// </summary>
        public static float WrapAngle(float angle)
        {
            angle = (float)Math.IEEERemainder(angle, TwoPi);
            if (angle <= -Pi)
            {
                angle += TwoPi;
            }
            else if (angle > Pi)
            {
                angle -= TwoPi;
            }
            return angle;
        }
    }
}
