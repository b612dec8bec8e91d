/*
 * Cooldown condition that becomes true once more than Value seconds of real time have passed since
 * the owning event's EndTimer. It never marks itself dead.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	public class AIEventCD : AIEventObject
	{
		protected AIEvent mOwner;

		public AIEventCD(EventCondition _evtype, int _value, AIEvent _event)
			: base(_evtype, _value)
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

				if (UnityEngine.Time.realtimeSinceStartup - mOwner.EndTimer > Value)
				{
					return true;
				}
				
				return false;
			}
		}
	}
}
