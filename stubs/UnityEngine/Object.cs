// Plain stand-in of the Unity engine (not the engine): base class of every engine object.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object: a name, plus Destroy and FindObjectOfType over the live
    /// GameObjects and components that Engine keeps.
    /// </summary>
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Marks a GameObject (with its children) or a component for removal; it is gone at the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.MarkDestroyed(obj);
        }

        /// <summary>
        /// The first live component (or GameObject) of the given type, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjectOfType(type);
        }
    }
}
