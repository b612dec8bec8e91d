/*
 * Holds every started task and updates each one every frame, disposing any that report done, which
 * removes them from the list.
 */
using System;
using System.Collections.Generic;
using ScriptProject.Task;

/// <summary>
/// 任务管理
/// </summary>
public class TaskManager : BaseManager
{
    private int mTaskCount;
    private List<TaskBase> mTaskList = new List<TaskBase>();

    public TaskManager() : base()
    {
    }

    public override void Update()
    {
        if (mTaskCount == 0)
        {
            return;
        }

        // Walks backward so a task removing itself in Dispose does not shift indices not yet
        // visited; tasks added during the loop land past the start index and wait for the next
        // frame.
        for (int i = mTaskCount - 1; i >= 0; i--)
        {
            TaskBase task = mTaskList[i];
            task.Update();

            if (task.IsDone)
            {
                task.Dispose();
            }
        }
    }

    public void Add(TaskBase _task)
    {
        if (mTaskList.Contains(_task))
        {
            return;
        }

        mTaskList.Add(_task);
        mTaskCount = mTaskList.Count;
    }

    public void Remove(TaskBase _task)
    {
        if (!mTaskList.Contains(_task))
        {
            return;
        }

        mTaskList.Remove(_task);
        mTaskCount = mTaskList.Count;
    }
}
