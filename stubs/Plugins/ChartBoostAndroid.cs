// Plain stand-in of the Android ad plugin's facade (interstitial ads): no ads are shown; each
// call is only logged through Debug.Log.
using UnityEngine;

public static class ChartBoostAndroid
{
    public static void init(string appId, string appSignature)
    {
        Debug.Log("ChartBoostAndroid: init " + appId);
    }

    public static void cacheInterstitial(string location)
    {
        Debug.Log("ChartBoostAndroid: cacheInterstitial " + location);
    }

    public static void showInterstitial(string location)
    {
        Debug.Log("ChartBoostAndroid: showInterstitial " + location);
    }
}
