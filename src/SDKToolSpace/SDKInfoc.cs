/*
 * Infoc wrapper that adds a CMPlaySDKUtils component to the target in InitSDK and turns level and
 * focus changes into ReportData rows with query-string values.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SDKToolSpace
{
	public class SDKInfoc:SDKBase
	{
		CMPlaySDKUtils sdkScript;
		float focusTime;
		public SDKInfoc ()
		{

		}

		public override void InitSDK(GameObject target)
		{
			sdkScript = target.AddComponent<CMPlaySDKUtils>();
		}

		public override string GetDeviceInfo()
		{
            return sdkScript.getDeviceId();
        }
		public override void Event(string eventId, string value)
		{
            sdkScript.ReportData(eventId,value);
		}

		public override void EventLevel(int id,EventLevelType enterType,int stars)
		{
			string value = string.Format("uptime={0}&cid={1}&start={2}&action={3}&first=0",Helper.GetUnixTime(),id,stars,(int)enterType);
			sdkScript.ReportData("drift_chapter_active",value);
		}
		public override void OnFocus(bool nowFocus)
		{
			if (!nowFocus)
			{
				// focusTime is 0 until focus is first gained; gaining focus at 10.0 s and losing
				// it at 25.7 s reports focustime=15, truncated by the int cast.
				string value = string.Format("uptime={0}&focustime={1}",Helper.GetUnixTime(),(int)(Time.realtimeSinceStartup - focusTime));
				sdkScript.ReportData("drift_games_focus",value);
			}
			else
			{
				focusTime = Time.realtimeSinceStartup;
			}
		}
	}
}
