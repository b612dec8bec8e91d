/*
 * Ileage condition on this car alone. kileagelow holds while its Ileage is below Value, and
 * kileagehight holds once its Ileage exceeds Value. Equality and any other event type give false.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	internal class AIEventIleage : AIEventObject 
	{
		public AIEventIleage(EventCondition _evtype, int _value,CarPlayer _carself, CarPlayerHumen _player) : base( _evtype, _value,_carself, _player) 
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
					case EventCondition.kileagelow:
						if (mCarSelf.Carctl.Ileage < Value)
						{
							return true;
						}
					break;
					case EventCondition.kileagehight:
						if (mCarSelf.Carctl.Ileage > Value)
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
