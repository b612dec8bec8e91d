/*
 * Count condition that holds while the owning event's StartEventCount is below Value. The first
 * time the count reaches Value, the condition marks itself dead for good.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	public class AIEventCount : AIEventObject 
	{
		protected AIEvent mOwner;
		
		public AIEventCount(EventCondition _evtype, int _value, AIEvent _event):base(_evtype, _value)
		{
			mOwner = _event;
		}
		
		public override bool IsEnough
		{
			get
			{
				if (IsDead) 
				{
					return false;
				}

				if (mOwner.StartEventCount < Value)
				{
					return true;
				}

				IsDead = true;
				return false;
			}
		}
	}
}
