/*
 * Runs child tasks one after another as a single task. It drives the children's Update itself, so
 * they are passed in without being Started, and it finishes when the last one is done.
 */
using System;
using System.Collections.Generic;

namespace ScriptProject.Task
{
    /// <summary>
    /// 任务：执行队列
    /// </summary>
    public class TaskQueue : TaskBase
    {
        private List<TaskBase> mQueue;

        private int mTaskCount;

        public TaskQueue(params TaskBase[] newTasks)
        {
            if (newTasks != null)
            {
                mQueue = new List<TaskBase>();
                mQueue.AddRange(newTasks);
                // Reversed so the first task given sits at the end of the list, where Update
                // starts.
                mQueue.Reverse();

                mTaskCount = mQueue.Count;
            }

            if (mTaskCount == 0)
            {
                IsDone = true;
            }
        }

        // 执行一个队列，无需持有队列对象
        public static void RunQueue(BaseObject target, params TaskBase[] newTasks)
        {
            new TaskQueue(newTasks).Start(target);
        }

        public override void Update()
        {
            if (IsDone)
            {
                return;
            }

            // Several tasks can finish in one frame: with a callback followed by a 1 second wait,
            // the callback runs and is removed, then the wait is updated, and the loop stops
            // there.
            for (int i = mTaskCount - 1; i >= 0; i--)
            {
                mQueue[i].Update();

                if (mQueue[i].IsDone)
                {
                    mQueue.RemoveAt(i);
                    mTaskCount--;
                }
                else
                {
                    break;
                }
            }

            if (mTaskCount == 0)
            {
                IsDone = true;
            }
        }
    }
}
