// Plain stand-in of the Unity engine (not the engine): application-level requests.
namespace UnityEngine
{
    /// <summary>
    /// Application-level requests; level loads, quitting and screenshots are recorded in Engine
    /// and logged.
    /// </summary>
    public static class Application
    {
        public static bool runInBackground { get; set; }

        public static int targetFrameRate { get; set; }

        /// <summary>
        /// The device language: always English here.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return SystemLanguage.English; }
        }

        public static void LoadLevel(string name)
        {
            Engine.LoadedLevel = name;
            Debug.Log("Application: load level " + name);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
            Debug.Log("Application: quit");
        }

        /// <summary>
        /// Records the file name asked for; no picture is written.
        /// </summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            Engine.Screenshots.Add(filename);
            Debug.Log("Application: capture screenshot " + filename + " size " + superSize);
        }
    }

    public enum SystemLanguage
    {
        English,
        French,
        German,
        Italian,
        Portuguese,
        Spanish
    }

    /// <summary>
    /// The device: a fixed stand-in name.
    /// </summary>
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return "Stand-in device"; }
        }
    }
}
