// Stand-in for the Bugly crash-report agent: logs its setup and reports nothing.
using UnityEngine;

public static class BuglyAgent
{
    public static void ConfigAutoQuitApplication(bool autoQuit) { Debug.Log("[Bugly stand-in] ConfigAutoQuitApplication " + autoQuit); }
    public static void InitWithAppId(string appId) { Debug.Log("[Bugly stand-in] InitWithAppId"); }
    public static void EnableExceptionHandler() { Debug.Log("[Bugly stand-in] EnableExceptionHandler"); }
}
