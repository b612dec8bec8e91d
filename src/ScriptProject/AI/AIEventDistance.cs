/*
 * Distance condition on this car's Ileage minus the human player's Ileage. kdislow holds when the
 * difference is below Value, and kdishight holds when it is above Value. For example, self 120,
 * player 100 and Value 30 give 20, so kdislow is true. Any other event type gives false.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	public class AIEventDistance : AIEventObject
	{
		public AIEventDistance(EventCondition _evtype, int _value,CarPlayer _carself, CarPlayerHumen _player) : base( _evtype, _value,_carself, _player) 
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
					case EventCondition.kdislow:
						if (mCarSelf.Carctl.Ileage - mPlayer.Carctl.Ileage < Value)
						{
							return true;
						}
					break;
					case EventCondition.kdishight:
						if (mCarSelf.Carctl.Ileage - mPlayer.Carctl.Ileage > Value)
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
