// Plain stand-in of the Unity engine (not the engine): a named holder of components.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A named holder of components, live in the scene from its creation until destroyed.
    /// </summary>
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine.Register(this);
        }

        public Transform transform { get; private set; }

        public AudioSource audio
        {
            get { return GetComponent<AudioSource>(); }
        }

        /// <summary>
        /// Creates the component, attaches it and runs its Awake; Start follows before its first
        /// Update.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            T component = System.Activator.CreateInstance<T>();
            component.gameObject = this;
            component.name = name;
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The first live GameObject with that name, or null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.Find(name);
        }
    }
}
