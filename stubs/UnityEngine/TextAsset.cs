// Plain stand-in of the Unity engine (not the engine): a text file asset.
namespace UnityEngine
{
    /// <summary>
    /// A text file asset.
    /// </summary>
    public sealed class TextAsset : Object
    {
        public TextAsset(string name, string text)
        {
            this.name = name;
            this.text = text;
        }

        public string text { get; }
    }
}
