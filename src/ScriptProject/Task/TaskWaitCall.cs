/*
 * Two timer tasks that call an optional callback with a string key once enough time has built up;
 * they differ only in which AppMain delta they add each frame.
 */
using System;

namespace ScriptProject.Task
{
    /// <summary>
    /// 任务：等待一定时间后触发
    /// </summary>
    public class TaskWaitCall : TaskBase
    {
        /// <param name="_sec">等待时间</param>
        /// <param name="_key">传入回调的参数</param>
        public TaskWaitCall(float _sec, string _key = "", Action<string> _call = null)
        {
            mKey = _key;
            mCall = _call;
            mSec = _sec;
        }

        private Action<string> mCall;
        private string mKey;

        private float mSec;
        private float mTimer;

        public override void Update()
        {
            if (IsDone)
            {
                return;
            }

            // With a 0.5 second wait and 0.2 per frame, the timer reaches 0.2, 0.4 and 0.6, so the
            // task fires on the third Update; a wait of zero or less fires on the first.
            mTimer += AppMain.DeltaTime;

            if (mTimer < mSec)
            {
                return;
            }

            // Marked done before the callback runs, so later Updates return early and the callback
            // is never called twice.
            IsDone = true;

            if (mCall != null)
            {
                mCall(mKey);
            }
        }
    }

    class TaskWaitCallNoTimeScale : TaskBase
    {
        /// <param name="_sec">等待时间</param>
        /// <param name="_key">传入回调的参数</param>
        public TaskWaitCallNoTimeScale(float _sec, string _key = "", Action<string> _call = null)
        {
            mKey = _key;
            mCall = _call;
            mSec = _sec;
        }

        private Action<string> mCall;
        private string mKey;

        private float mSec;
        private float mTimer;

        public override void Update()
        {
            if (IsDone)
            {
                return;
            }

            // Same as TaskWaitCall, but it adds AppMain.DeltaTimeNoScale instead.
            mTimer += AppMain.DeltaTimeNoScale;

            if (mTimer < mSec)
            {
                return;
            }

            IsDone = true;

            if (mCall != null)
            {
                mCall(mKey);
            }
        }
    }
}
