/*
 * Integer rectangle with its top-left corner at X, Y. Empty (all zero) stands for "no source
 * rectangle" in the sprite calls.
 */
namespace Microsoft.Xna.Framework
{
    public struct Rectangle
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public Rectangle(int x, int y, int width, int height)
        {
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
        }

        public static Rectangle Empty
        {
            get { return new Rectangle(0, 0, 0, 0); }
        }

        public Point Location
        {
            get { return new Point(this.X, this.Y); }
        }

        /// <summary>
        /// The left and top edges are inside, the right and bottom edges outside: (0, 0, 10, 10)
        /// contains (0, 0) and (9, 9) but not (10, 5).
        /// </summary>
        public bool Contains(Point value)
        {
            return this.X <= value.X && value.X < this.X + this.Width
                && this.Y <= value.Y && value.Y < this.Y + this.Height;
        }

        public static bool operator ==(Rectangle a, Rectangle b)
        {
            return a.X == b.X && a.Y == b.Y && a.Width == b.Width && a.Height == b.Height;
        }

        public static bool operator !=(Rectangle a, Rectangle b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is Rectangle && this == (Rectangle)obj;
        }

        public override int GetHashCode()
        {
            return this.X ^ (this.Y << 8) ^ (this.Width << 16) ^ (this.Height << 24);
        }
    }
}
