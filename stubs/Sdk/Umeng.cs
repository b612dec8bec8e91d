// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA): logs what it is sent and sends nothing.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        protected static void Send(string what) { Debug.Log("[Umeng stand-in] " + what); }

        public static void Start(string appKey, string channelId) { Send("Start " + channelId); }
        public static void SetLogEnabled(bool value) { Send("SetLogEnabled " + value); }
        /// <summary>
        /// This stub always returns the same fixed text, while the SDK reports details of the
        /// device it runs on.
        /// </summary>
        public static string GetDeviceInfo() { return "stand-in-device"; }
        public static void Event(string eventId) { Send("Event " + eventId); }
        public static void onKillProcess() { Send("onKillProcess"); }
        public static void onPause() { Send("onPause"); }
        public static void onResume() { Send("onResume"); }
    }

    public class GA : Analytics
    {
        public static void ProfileSignIn(string userId) { Send("ProfileSignIn " + userId); }
        public static void ProfileSignOff() { Send("ProfileSignOff"); }
        public static void StartLevel(string level) { Send("StartLevel " + level); }
        public static void FinishLevel(string level) { Send("FinishLevel " + level); }
        public static void FailLevel(string level) { Send("FailLevel " + level); }
        public static void SetUserLevel(int level) { Send("SetUserLevel " + level); }
    }
}
