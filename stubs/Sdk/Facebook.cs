// Stand-in for the Facebook Unity SDK (Facebook.Unity): logs what it is sent, sends nothing, never signs in.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        /// <summary>
        /// Always false in this stub; the SDK reports true once a user has signed in.
        /// </summary>
        public static bool IsLoggedIn { get { return false; } }
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
        {
            IsInitialized = true;
            Debug.Log("[FB stand-in] Init");
            if (onInitComplete != null) onInitComplete();
        }

        public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
        {
            string args = "";
            if (parameters != null)
            {
                foreach (var p in parameters) args += " " + p.Key + "=" + p.Value;
            }
            Debug.Log("[FB stand-in] LogAppEvent " + logEvent + " " + valueToSum + args);
        }
    }
}
