// Plain stand-in of the Android utility plugin's facade (web view): no page opens; the URL asked
// for is only logged through Debug.Log.
using UnityEngine;

public static class EtceteraAndroid
{
    public static void showWebView(string url)
    {
        Debug.Log("EtceteraAndroid: showWebView " + url);
    }
}
