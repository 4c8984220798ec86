// Plain stand-in of the Unity engine (not the engine): frame time, advanced by Engine.Frame.
namespace UnityEngine
{
    /// <summary>
    /// Frame time in seconds, advanced by Engine.Frame.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float realtimeSinceStartup { get; internal set; }

        public static float timeScale
        {
            get { return 1f; }
        }
    }
}
