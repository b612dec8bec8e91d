/*
 * Rank condition on this car's NowRank. kranklow holds when NowRank is Value or greater, and
 * krankhight holds when it is Value or less, so both include the boundary. For example, NowRank 3
 * with Value 3 makes either one true.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	public class AIEventRank : AIEventObject 
	{
		public AIEventRank(EventCondition _evtype, int _value,CarPlayer _carself, CarPlayerHumen _player) : base( _evtype, _value,_carself, _player) 
		{

		}

		public override bool IsEnough
		{
			get
			{
				if (IsDead) 
				{
					return false;
				}

				switch (EventType)
				{
					case EventCondition.kranklow:
						if (mCarSelf.Carctl.NowRank >= Value)
						{
							return true;
						}
					break;
					case EventCondition.krankhight:
						if (mCarSelf.Carctl.NowRank <= Value)
						{
							return true;
						}
					break;
				}
				
				return false;
			}
		}
	}
}
