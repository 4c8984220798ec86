/*
 * A loaded texture: wraps the Unity texture that the renderer hands to the GL material, with its
 * size in pixels, and remembers the asset name it was loaded under.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    public class Texture2D
    {
        private UnityEngine.Texture2D unityTexture;
        private string assetName;

        internal Texture2D(UnityEngine.Texture2D unityTexture, string assetName)
        {
            this.unityTexture = unityTexture;
            this.assetName = assetName;
        }

        public UnityEngine.Texture2D UnityTexture
        {
            get { return this.unityTexture; }
        }

        public int Width
        {
            get { return this.unityTexture.width; }
        }

        public int Height
        {
            get { return this.unityTexture.height; }
        }

        /// <summary>
        /// The asset name given to ContentManager.Load, e.g. "Graphics/ingame/star".
        /// </summary>
        public override string ToString()
        {
            return this.assetName;
        }
    }
}
