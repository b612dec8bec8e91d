// Stand-in for the AppsFlyer attribution SDK: logs what it is sent and sends nothing.
using UnityEngine;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key) { Debug.Log("[AppsFlyer stand-in] setAppsFlyerKey " + key); }
    public static void setAppID(string appleAppId) { Debug.Log("[AppsFlyer stand-in] setAppID " + appleAppId); }
    public static void init(string key, string callbackObject) { Debug.Log("[AppsFlyer stand-in] init " + callbackObject); }
    public static void trackEvent(string eventName, string eventValue) { Debug.Log("[AppsFlyer stand-in] trackEvent " + eventName + " " + eventValue); }
}
