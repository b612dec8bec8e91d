/*
 * Abstract base for AI behaviours, holding this car, the human player's car and a list of AI
 * events; Dispose drops both car references and sets IsDone so an owner can remove it.
 */
using System.Collections.Generic;
using ScriptProject.Car;

namespace ScriptProject.AI
{
    public abstract class AIBase : BaseObject
    {
        protected CarPlayer mCarSelf;
        protected CarPlayerHumen mPlayer;
        protected List<AIEvent> mEvents = new List<AIEvent>();

        /// <summary>
        /// 是否已执行完成。(可否被移除。)
        /// </summary>
        public bool IsDone { get; protected set; }

        public override void Dispose()
        {
            mCarSelf = null;
            mPlayer = null;
            IsDone = true;
            base.Dispose();
        }
    }
}
