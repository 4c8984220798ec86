// Plain stand-in of the Unity engine (not the engine): data object not attached to a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// A data object not attached to any GameObject.
    /// </summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return System.Activator.CreateInstance<T>();
        }
    }
}
