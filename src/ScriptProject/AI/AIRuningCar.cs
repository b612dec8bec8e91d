/*
 * Runs a car's AI by building an AIEvent for each configured id and sorting them so that higher
 * Level comes first. Each Update starts and ticks at most one event.
 */
using ScriptProject.Car;
using ScriptProject.Config;

namespace ScriptProject.AI
{
	public class AIRuningCar : AIBase 
	{
		protected int mEventCount;
		protected AIEvent nowEvent;
		
		public AIRuningCar(int[] _eventlist, CarPlayer _self, CarPlayerHumen _player)
		{
			mCarSelf = _self;
			mPlayer = _player;
			mEventCount = _eventlist.Length;
			
			for (int i = 0; i < mEventCount; i++)
			{
				mEvents.Add(new AIEvent(_eventlist[i], mCarSelf, mPlayer));
			}

			mEvents.Sort(delegate(AIEvent a, AIEvent b)
			{
				// The negated comparison sorts by descending Level, so index 0 has the highest
				// priority.
				return -a.Level.CompareTo(b.Level);
			});
		}

		public override void Dispose()
		{
			for (int i = 0; i < mEventCount; i++) 
			{
				mEvents[i].Dispose();
			}
			mEvents.Clear();
			mEventCount = 0;
			base.Dispose();
		}

		public void Update()
		{
			if (IsDone)
			{
				return;
			}
			
			// Events are scanned in priority order. A ready event ahead of the running one
			// preempts it. The scan stops at the first started event, so lower-priority events are
			// not checked while it runs.
			for (int i = 0; i < mEventCount; i++)
			{
				AIEvent _event = mEvents[i];
				
				if (!_event.IsDead 
				    && !_event.IsStart 
				    && _event.IsEnough)
				{
					StartNewEvent(_event);
				}

				if (_event.IsStart)
				{
                    _event.Update();
					break;
				}
			}
		}

		protected void StartNewEvent(AIEvent _newevent)
		{
			if (nowEvent != null && nowEvent.IsStart)
			{
				nowEvent.End();
			}

			nowEvent = _newevent;
			nowEvent.Start();
		}
	}
}
