// Plain stand-in of the Android Facebook plugin (sign-in and sharing): nothing reaches a network.
// A login opens a session at once with the permissions asked for and raises sessionOpenedEvent; a
// reauthorization adds the permissions asked for and raises reauthorizationSucceededEvent;
// showDialog logs the dialog and its parameters through Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class FacebookAndroid
{
    static bool sessionOpen;
    static List<object> permissions = new List<object>();

    public static void init()
    {
        Debug.Log("FacebookAndroid: init");
    }

    public static bool isSessionValid()
    {
        return sessionOpen;
    }

    /// <summary>
    /// The permissions granted to the open session.
    /// </summary>
    public static List<object> getSessionPermissions()
    {
        return new List<object>(permissions);
    }

    public static void loginWithReadPermissions(string[] permissions)
    {
        Debug.Log("FacebookAndroid: login with " + string.Join(", ", permissions));
        sessionOpen = true;
        FacebookAndroid.permissions = new List<object>(permissions);
        FacebookManager.raiseSessionOpened();
    }

    public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
    {
        Debug.Log("FacebookAndroid: reauthorize with " + string.Join(", ", permissions) + " for " + defaultAudience);
        foreach (string permission in permissions)
        {
            if (!FacebookAndroid.permissions.Contains(permission))
                FacebookAndroid.permissions.Add(permission);
        }
        FacebookManager.raiseReauthorizationSucceeded();
    }

    public static void showDialog(string dialogType, Dictionary<string, string> options)
    {
        List<string> parameters = new List<string>();
        foreach (KeyValuePair<string, string> option in options)
        {
            parameters.Add(option.Key + "=" + option.Value);
        }
        Debug.Log("FacebookAndroid: showDialog " + dialogType + " " + string.Join(" ", parameters));
    }
}
