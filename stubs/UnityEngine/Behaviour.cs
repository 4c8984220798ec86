// Plain stand-in of the Unity engine (not the engine): a component that can be switched off.
namespace UnityEngine
{
    /// <summary>
    /// A component that can be switched off; Engine sends no Start/Update/OnPostRender/OnGUI to a
    /// disabled one.
    /// </summary>
    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }
}
