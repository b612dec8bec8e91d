/*
 * Abstract base for AI events that stores this car and the human player's car; subclasses define
 * IsEnough and IsDead, and Dispose marks the event dead through that override before dropping both
 * references.
 */
using ScriptProject.Car;


namespace ScriptProject.AI
{
    public abstract class AIEventBase : BaseObject
    {
        protected CarPlayer mCarSelf;
        protected CarPlayerHumen mPlayer;

        public abstract bool IsEnough { get; }
        public abstract bool IsDead { get; protected set; }

        public AIEventBase()
        {
        }

        public AIEventBase(CarPlayer _carself, CarPlayerHumen _player)
        {
            mCarSelf = _carself;
            mPlayer = _player;
        }

        public override void Dispose()
        {
            IsDead = true;
            mCarSelf = null;
            mPlayer = null;
            base.Dispose();
        }
    }
}
