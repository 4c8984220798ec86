// Plain stand-in of the Unity engine (not the engine): log.
namespace UnityEngine
{
    /// <summary>
    /// Log: each line goes into Engine.Log and to standard error.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.WriteLog(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// Logs the message with "Error: " before it.
        /// </summary>
        public static void LogError(object message)
        {
            Engine.WriteLog("Error: " + (message == null ? "Null" : message.ToString()));
        }
    }
}
