/*
 * Colour with byte channels (0..255). Constructors without alpha give an opaque colour; float
 * channels are 0..1 and are scaled and rounded to bytes. Channels outside the range are clamped.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    using System;

    /// <summary>
    /// Stores four clamped byte channels. Every constructor goes through ToByte, so no channel can
    /// leave 0..255. Equality and hashing both read all four channels, so colours that are equal
    /// also hash the same.
    /// </summary>
    public struct Color
    {
        private byte r;
        private byte g;
        private byte b;
        private byte a;

        public Color(int r, int g, int b)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = 255;
        }

        /// <summary>
        /// 0..1 channels, e.g. (0.5, 0.5, 0.5) is (128, 128, 128).
        /// </summary>
        public Color(float r, float g, float b)
        {
            this.r = ToByte(r);
            this.g = ToByte(g);
            this.b = ToByte(b);
            this.a = 255;
        }

        public Color(Vector3 rgb, float alpha)
        {
            this.r = ToByte(rgb.X);
            this.g = ToByte(rgb.Y);
            this.b = ToByte(rgb.Z);
            this.a = ToByte(alpha);
        }

        public byte R
        {
            get { return this.r; }
        }

        public byte G
        {
            get { return this.g; }
        }

        public byte B
        {
            get { return this.b; }
        }

        public byte A
        {
            get { return this.a; }
        }

        /// <summary>
        /// Each named colour builds a fresh opaque value on every get; none of them is cached.
        /// </summary>
        public static Color Black
        {
            get { return new Color(0, 0, 0); }
        }

        public static Color Blue
        {
            get { return new Color(0, 0, 255); }
        }

        /// <summary>
        /// Green is half intensity (0, 128, 0), while Blue and Red use a full 255 channel.
        /// </summary>
        public static Color Green
        {
            get { return new Color(0, 128, 0); }
        }

        public static Color Red
        {
            get { return new Color(255, 0, 0); }
        }

        public static Color White
        {
            get { return new Color(255, 255, 255); }
        }

        public static Color Yellow
        {
            get { return new Color(255, 255, 0); }
        }

        public static bool operator ==(Color a, Color b)
        {
            return a.r == b.r && a.g == b.g && a.b == b.b && a.a == b.a;
        }

        public static bool operator !=(Color a, Color b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A null or a boxed value of any other type gives false rather than throwing.
            return obj is Color && this == (Color)obj;
        }

        public override int GetHashCode()
        {
            // Packs R into the low byte and A into the high byte. Opaque Red (255, 0, 0, 255)
            // gives 0xFF0000FF, which is negative as an int.
            return this.r | (this.g << 8) | (this.b << 16) | (this.a << 24);
        }

        private static byte ToByte(int value)
        {
            // Clamps before the cast so out-of-range input saturates instead of wrapping, e.g. 300
            // gives 255 and -5 gives 0.
            return (byte)Math.Max(0, Math.Min(255, value));
        }

        private static byte ToByte(float value)
        {
            // Math.Round rounds halves to even, so 0.5 gives 127.5, which rounds to 128, but 0.3
            // gives 76.5, which rounds to 76.
            return ToByte((int)Math.Round(value * 255f));
        }
    }
}
