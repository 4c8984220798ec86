// Plain stand-in of the Unity engine (not the engine): a sound clip, silent (no sound ships).
namespace UnityEngine
{
    /// <summary>
    /// A silent sound clip with a name and a length in seconds.
    /// </summary>
    public sealed class AudioClip : Object
    {
        internal const float PlaceholderLength = 1f;

        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public enum AudioRolloffMode
    {
        Linear = 1
    }
}
