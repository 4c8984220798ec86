/*
 * The game's logger: writes every message through Debug.Log, with a prefix that marks warnings and
 * errors so they stand out in the log.
 */
using UnityEngine;

/// <summary>
/// How serious a logged message is.
/// </summary>
public enum LogMode
{
    warning,
    error
}

public static class EvilLogger
{
    /// <summary>
    /// Logs a plain message.
    /// </summary>
    public static void log(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Logs a message with a "WARNING: " or "ERROR: " prefix, e.g. "ERROR: MUSIC STOP".
    /// </summary>
    public static void log(string message, LogMode mode)
    {
        switch (mode)
        {
            case LogMode.warning:
                Debug.Log("WARNING: " + message);
                break;
            case LogMode.error:
                Debug.Log("ERROR: " + message);
                break;
        }
    }
}
