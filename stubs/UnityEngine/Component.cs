// Plain stand-in of the Unity engine (not the engine): a part attached to a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// A part attached to a GameObject; reaches its GameObject, transform and sibling components.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        public GUITexture guiTexture
        {
            get { return GetComponent<GUITexture>(); }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }
}
