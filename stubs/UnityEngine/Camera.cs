// Plain stand-in of the Unity engine (not the engine): the camera.
namespace UnityEngine
{
    /// <summary>
    /// A camera component; the first live one is the main camera, and Engine.Frame sends
    /// OnPostRender to the components of its GameObject.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get { return Engine.FindObjectOfType(typeof(Camera)) as Camera; }
        }
    }
}
