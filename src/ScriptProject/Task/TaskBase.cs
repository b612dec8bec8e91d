/*
 * Start links a task to an optional owner and hands it to TaskManager, which calls Update every
 * frame. Once a subclass sets IsDone, the manager calls Dispose, which detaches the task from
 * both.
 */
using System.Collections.Generic;

namespace ScriptProject.Task
{
    /// <summary>
    /// 基本任务
    /// </summary>
    public class TaskBase
    {
        public BaseObject OwnerObject { get; protected set; }

        public bool IsDone { get; protected set; }

        public void Start(BaseObject target = null)
        {
            OwnerObject = target;

            if (OwnerObject != null)
            {
                OwnerObject.RegTask(this);
            }
            AppMain.Get<TaskManager>().Add(this);
        }


        // !!重写！！
        public virtual void Update()
        {
        }

        public virtual void Dispose()
        {
            // IsDone is set first, so a task disposed early also reads as finished.
            IsDone = true;

            AppMain.Get<TaskManager>().Remove(this);

            if (OwnerObject != null)
            {
                OwnerObject.UnRegTask(this);
            }

            OwnerObject = null;
        }
    }
}
