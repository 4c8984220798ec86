// Plain stand-in of the Unity engine (not the engine): position and parent of a GameObject.
namespace UnityEngine
{
    /// <summary>
    /// Position and parent of a GameObject. Positions are kept as set (no local space); destroying
    /// a GameObject also destroys the GameObjects parented under it.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position { get; set; }

        public Transform parent { get; set; }
    }
}
