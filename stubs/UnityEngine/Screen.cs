// Plain stand-in of the Unity engine (not the engine): screen size and orientation.
namespace UnityEngine
{
    /// <summary>
    /// Screen size in pixels (set by Engine.SetScreen) and orientation settings, which are only
    /// kept.
    /// </summary>
    public static class Screen
    {
        public static int width { get; internal set; } = Engine.DefaultScreenWidth;

        public static int height { get; internal set; } = Engine.DefaultScreenHeight;

        public static ScreenOrientation orientation { get; set; }

        public static bool autorotateToLandscapeLeft { get; set; }

        public static bool autorotateToLandscapeRight { get; set; }

        public static bool autorotateToPortrait { get; set; }

        public static bool autorotateToPortraitUpsideDown { get; set; }
    }

    public enum ScreenOrientation
    {
        AutoRotation = 5
    }
}
