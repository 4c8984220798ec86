/*
 * The area of the screen the game draws into, in game pixels.
 */
namespace Microsoft.Xna.Framework.Graphics
{

    public struct Viewport
    {
        private int x;
        private int y;
        private int width;
        private int height;

        internal Viewport(int x, int y, int width, int height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public int X
        {
            get { return this.x; }
        }

        public int Y
        {
            get { return this.y; }
        }

        public int Width
        {
            get { return this.width; }
        }

        public int Height
        {
            get { return this.height; }
        }

        /// <summary>
        /// A phone screen has no unsafe border, so this is the whole viewport.
        /// </summary>
        public Rectangle TitleSafeArea
        {
            get { return new Rectangle(this.x, this.y, this.width, this.height); }
        }
    }
}
