/*
 * Runs its action once, on the first Update after Start, then finishes; a null action just
 * finishes.
 */
using System;

namespace ScriptProject.Task
{
    /// <summary>
    /// 任务：回调
    /// </summary>
    public class TaskCallBack : TaskBase
    {
        public TaskCallBack(Action _call)
        {
            mCall = _call;
        }

        private Action mCall;

        public override void Update()
        {
            // 终止处理！！
            if (IsDone)
            {
                return;
            }

            if (mCall != null)
            {
                mCall();
            }
            IsDone = true;
        }
    }
}
