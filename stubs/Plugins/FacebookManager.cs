// Plain stand-in of the Android Facebook plugin (sign-in and sharing): the events the plugin
// raises; FacebookAndroid raises them as soon as a request is made.
using System;

public static class FacebookManager
{
    public static event Action sessionOpenedEvent;
    // A login here never fails, so this one is never raised.
#pragma warning disable 0067
    public static event Action<string> loginFailedEvent;
#pragma warning restore 0067
    public static event Action reauthorizationSucceededEvent;

    internal static void raiseSessionOpened()
    {
        if (sessionOpenedEvent != null)
            sessionOpenedEvent();
    }

    internal static void raiseReauthorizationSucceeded()
    {
        if (reauthorizationSucceededEvent != null)
            reauthorizationSucceededEvent();
    }
}
