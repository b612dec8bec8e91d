/*
 * Umeng wrapper: InitSDK starts analytics with the key and channel "test", disables Umeng logging
 * and signs the profile in under the device info string.
 */
using UnityEngine;
using Umeng;
using UnityEngine.UI;

namespace SDKToolSpace
{
	public class UMSdk: SDKBase
	{

		public UMSdk ()
		{

		}

		public override void InitSDK(GameObject target)
		{
			string uMengKey = "YOUR_UMENG_APP_KEY";

			Umeng.Analytics.Start(uMengKey, "test");
			Umeng.Analytics.SetLogEnabled(false);

			Umeng.GA.ProfileSignIn(GetDeviceInfo());
		}

		public override string GetDeviceInfo()
		{
			return Umeng.Analytics.GetDeviceInfo();
		}
		public override void Event(string eventId, string value)
		{
			Umeng.Analytics.Event(eventId);
		}

		public override void EventLevel(int id,EventLevelType enterType,int stars)
		{
			string level = string.Format("{0}",id).Trim();
			// enter, finish and failure map to Umeng's start, finish and fail level calls; goOut
			// and any other value report nothing.
			switch (enterType)
			{
			case EventLevelType.enter:
				Umeng.GA.StartLevel(level);
				break;
			case EventLevelType.goOut:
				break;
			case EventLevelType.finish:
				Umeng.GA.FinishLevel(level);
				break;
			case EventLevelType.failure:
				Umeng.GA.FailLevel(level);
				break;
			}

		}
		public override void SetUserLevel(int level)
		{
			Umeng.GA.SetUserLevel(level);
		}
		public override void OnQuite()
		{
			// Signs off the profile opened in InitSDK before the process-kill notice.
			Umeng.GA.ProfileSignOff();
			Umeng.Analytics.onKillProcess();
		}
		public override void OnPause()
		{
			Umeng.Analytics.onPause();
		}
		public override void onResume()
		{
			Umeng.Analytics.onResume();
		}
	}
}
