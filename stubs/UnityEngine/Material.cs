// Plain stand-in of the Unity engine (not the engine): the texture and colour GL draws with.
namespace UnityEngine
{
    /// <summary>
    /// The texture and colour GL draws with; SetPass makes them the ones the next GL quads record.
    /// </summary>
    public sealed class Material : Object
    {
        internal Texture2D texture;
        internal Color color = Color.white;

        public void SetColor(string propertyName, Color color)
        {
            this.color = color;
        }

        public void SetTexture(string propertyName, Texture2D texture)
        {
            this.texture = texture;
        }

        public bool SetPass(int pass)
        {
            GL.texture = texture;
            GL.color = color;
            return true;
        }
    }
}
