// Plain stand-in of the Unity engine (not the engine): a texture, blank (no art ships).
namespace UnityEngine
{
    /// <summary>
    /// A blank texture of a given size in pixels; only its name and size exist.
    /// </summary>
    public sealed class Texture2D : Object
    {
        internal const int PlaceholderSize = 64;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public int width { get; }

        public int height { get; }
    }
}
