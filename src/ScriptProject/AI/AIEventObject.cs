/*
 * Abstract base for AI conditions that holds the condition type and its threshold Value. The two
 * constructors differ only in whether the car and the human player are passed to the base.
 */
using ScriptProject.Car;
using UnityEngine;

namespace ScriptProject.AI
{
	public abstract class AIEventObject : AIEventBase
	{
		public AIEventObject(EventCondition _evtype, int _value) 
		{
			EventType = _evtype;
			Value = _value;
		}

		public AIEventObject(EventCondition _evtype, int _value, CarPlayer _carself, CarPlayerHumen _player) : base(_carself, _player)
		{
			EventType = _evtype;
			Value = _value;
		}

		public EventCondition EventType { get;protected set; }

		public int Value { get; protected set; }

		public override bool IsDead { get; protected set; }
	}
}
