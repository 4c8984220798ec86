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

        /// <summary>Set once the object has left the scene (Destroy or Engine.Reset).</summary>
        internal bool destroyed;

        /// <summary>
        /// As in the engine, an object that has left the scene compares equal to null, so the
        /// lazily found Self singletons look for the next scene's object.
        /// </summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Marks a GameObject (with its children) or a component for removal; it is gone at the end
        /// of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            Engine.MarkDestroyed(obj);
        }

        /// <summary>
        /// The first live component of the given type, or null.
        /// </summary>
        public static Object FindObjectOfType(Type type)
        {
            return Engine.FindObjectOfType(type);
        }
    }
}
