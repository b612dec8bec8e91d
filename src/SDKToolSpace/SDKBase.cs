/*
 * Base for the analytics wrappers: every hook is a virtual no-op and GetDeviceInfo returns null,
 * so a subclass overrides just the calls it reports.
 */
using UnityEngine;
namespace SDKToolSpace
{
	public class SDKBase
	{

		public SDKBase()
		{
		}

		public virtual void InitSDK(GameObject target)
		{
		}
		public virtual string GetDeviceInfo()
		{
			return null;
		}

		public virtual void Event(string eventId, string value)
		{
		}

		public virtual void EventLevel(int id,EventLevelType enterType,int stars)
		{
		}
		public virtual void SetUserLevel(int level)
		{
		}
			
		public virtual void OnQuite(){}
		public virtual void OnPause(){ }
		public virtual void onResume(){}
        //true 获得焦点；false 失去焦点
		public virtual void OnFocus(bool nowFocus){}

	}
}
