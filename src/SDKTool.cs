/*
 * Static facade that forwards analytics calls to Umeng, the Infoc wrapper, Facebook and AppsFlyer.
 * InitSDK must run before any Umeng or Infoc call, since it creates both wrappers on the given
 * GameObject, and AppMain's constructor already sends an Umeng event. EventLevel reports to both
 * Umeng and Infoc, while user level, quit, pause and resume go to Umeng only.
 */
using UnityEngine;
using System.Collections.Generic;
using Facebook.Unity;

public class SDKTool
{
	public const string PackageName = "com.example.Drift";


	/// <summary>
	/// Both stay null until InitSDK, so calls made earlier throw NullReferenceException.
	/// </summary>
	static SDKToolSpace.UMSdk umsdk;
	static SDKToolSpace.SDKInfoc infoc;

	static InitDelegate initCallback;
	static HideUnityDelegate hideUnityCallback;

	public static void InitSDK(GameObject target)
	{
		umsdk = new SDKToolSpace.UMSdk();
		umsdk.InitSDK(target);



		infoc = new SDKToolSpace.SDKInfoc();
		infoc.InitSDK(target);


		// Both callbacks only log the SDK state.
		Facebook.Unity.FB.Init(OnInitComplete, OnHideUnity);

		string appsFlyerDevKey = "YOUR_APPSFLYER_DEV_KEY";
		AppsFlyer.setAppsFlyerKey(appsFlyerDevKey);
		AppsFlyer.setAppID(PackageName);//你的应用的包名。
		AppsFlyer.init(appsFlyerDevKey, "AppsFlyerTrackerCallbacks");
    }

    private static void OnInitComplete()
	{
		DLog.Log(string.Format(
			"OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'",
			FB.IsLoggedIn,
			FB.IsInitialized));
	}

	private static void OnHideUnity(bool isGameShown)
	{
		DLog.Log("Is game shown: " + isGameShown);
	}


    //Facebook

    public static void FacebookEvent(string eventId,Dictionary<string,object> _parameters)
	{
			// Passes no value-to-sum, only the event name and parameters.
			FB.LogAppEvent(eventId, null, _parameters);
	}

	public static void AppsFlyerEvent(string eventId,string value)
	{
			AppsFlyer.trackEvent(eventId, value);
	}



	public static void UmEvent(string eventId,string value)
	{
		umsdk.Event(eventId, value);

	}
	public static void InfocEvent(string tableName,string data)
	{
		infoc.Event(tableName, data);
	}

	public static void EventLevel(int id,SDKToolSpace.EventLevelType enterType, int stars)
	{
		umsdk.EventLevel(id, enterType,stars);
		infoc.EventLevel(id, enterType,stars);
	}
	public static void SetUserLevel(int level)
	{
		umsdk.SetUserLevel(level);
	}
	public static void OnQuite()
	{
		umsdk.OnQuite();
	}
	public static void OnPause()
	{
		umsdk.OnPause();
	}
	public static void onResume()
	{
		umsdk.onResume();
	}
	public static void OnFocus(bool nowFocus)
	{
	}


}
