// Plain stand-in of the Unity engine (not the engine): rectangle.
namespace UnityEngine
{
    /// <summary>
    /// Rectangle from (x, y) with width and height.
    /// </summary>
    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float left, float top, float width, float height)
        {
            x = left;
            y = top;
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// True when the point lies inside; the right and top edges are outside.
        /// </summary>
        public bool Contains(Vector2 point)
        {
            return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
        }
    }
}
