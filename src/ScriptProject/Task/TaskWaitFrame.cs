/*
 * Waits a number of Updates, then calls the optional callback with its key.
 */
using System;

namespace ScriptProject.Task
{
    /// <summary>
    /// 任务：等待
    /// </summary>
    public class TaskWaitFrame : TaskBase
    {
        public TaskWaitFrame(int waitFrame, string newTaskKey = "", Action<string> endCall = null)
            : base()
        {
            FrameMax = waitFrame;
            TaskKey = newTaskKey;
            Call = endCall;
        }

        private Action<string> Call;

        private string TaskKey;

        private int FrameMax;

        private int FrameCount;


        public override void Update()
        {
            if (IsDone)
            {
                return;
            }

            // The post-increment makes it fire on Update number waitFrame + 1: with 2 it returns
            // on the first two and fires on the third, and with 0 it fires on the first.
            if (FrameCount++ < FrameMax)
            {
                return;
            }

            IsDone = true;

            if (Call != null)
            {
                Call(TaskKey);
            }
        }
    }
}
