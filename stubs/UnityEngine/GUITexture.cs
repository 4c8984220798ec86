// Plain stand-in of the Unity engine (not the engine): screen-space picture and text components.
namespace UnityEngine
{
    /// <summary>
    /// A screen-space picture; its colour and pixel inset are kept, nothing is drawn or recorded.
    /// </summary>
    public sealed class GUITexture : Behaviour
    {
        public Color color { get; set; }

        public Rect pixelInset { get; set; }
    }

    /// <summary>
    /// A screen-space text; nothing of it is used.
    /// </summary>
    public sealed class GUIText : Behaviour
    {
    }
}
