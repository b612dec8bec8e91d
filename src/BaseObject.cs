/*
 * Common base that gives objects lazily created coroutine support, a registry of tasks they own,
 * and a record of the resource names they have loaded. Each successful load through these helpers
 * records the name. Dispose stops coroutines, disposes registered tasks and releases each recorded
 * name. Subclasses that override Dispose must therefore call the base version.
 */
using LitEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ScriptProject.Task;

public abstract class BaseObject 
{
    /// <summary>
    /// Created on the first StartCoroutine and set back to null by StopAllCoroutine, so null means
    /// no coroutine has been started since.
    /// </summary>
    private CorotineObject CorotineCompont;
    private List<TaskBase> TaskList;
    /// <summary>
    /// Holds one entry per load, duplicates included, so an asset loaded twice is released twice on
    /// Dispose.
    /// </summary>
    private List<string> mUsedResList;

    protected BaseObject()
    {

    }

    protected void StartCoroutine(IEnumerator routine)
    {
        if (CorotineCompont == null)
        {
            CorotineCompont = CorotineManager.GetCorotineObjectForTarget(this);
        }
        CorotineCompont.StartCoroutine(routine);
    }

    protected void StopCoroutine(IEnumerator routine)
    {
        if (CorotineCompont == null)
        {
            return;
        }

        CorotineCompont.StopCoroutine(routine);
    }
    
    protected void StopAllCoroutine()
    {
        if (CorotineCompont == null)
        {
            return;
        }

        CorotineCompont.StopAllCoroutines();
        // The component is also unregistered from the manager, so the next StartCoroutine obtains
        // a fresh one.
        CorotineManager.RemoveCorotineObjectByTarget(this);
        CorotineCompont = null;
    }
    
    public void UnRegTask(TaskBase newTask)
    {
        if (TaskList == null || newTask == null ||!TaskList.Contains(newTask))
        {
            return ;
        }

        TaskList.Remove(newTask);
    }

    /// <summary>
    /// Ignores null and tasks that are already registered, so each task appears in the list at most
    /// once.
    /// </summary>
    public void RegTask(TaskBase newTask)
    {
        if (newTask == null)
        {
            return ;
        }

        if (TaskList == null)
        {
            TaskList = new List<TaskBase>();
        }

        if (TaskList.Contains(newTask))
        {
            return ;
        }

        TaskList.Add(newTask);
        
    }

    public void ClearAllTask()
    {
        if (TaskList != null)
        {
            int count = TaskList.Count;
            // Walking from the end keeps the remaining indexes valid if a task's Dispose removes
            // it from this list.
            for (int i = count - 1; i >= 0; --i)
            {
                TaskList[i].Dispose();
            }
            
            TaskList.Clear();
        }
    }

    protected UnityEngine.Object LoadAsset(string _assetsName)
    {
        if (string.IsNullOrEmpty(_assetsName))
        {
            return null;
        }

        UnityEngine.Object _res = LoaderManager.LoadAsset(_assetsName);
        if (_res != null)
        {
            AutoManagement(_assetsName);
        }
        return _res;
    }

    protected void LoadAssetAsync(string _key, string _assetsName, Action<string, object> _callback)
	{
        if (string.IsNullOrEmpty(_assetsName))
        {
            return;
        }

        // The name is recorded as soon as the request is issued, before the callback reports
        // whether loading succeeded.
        LoaderManager.LoadAssetAsync(_key, _assetsName, _callback);
        AutoManagement(_assetsName);
	}

    protected bool LoadSceneAsync(string _scenename, Action _FinishdCall)
    {
        // Normalizes the scene name: "Race1.bytes" becomes "Race1" and then "Race1.unity", while
        // "Race1.unity" is kept as it is.
        _scenename = _scenename.EndsWith(".bytes") ? _scenename.Replace(".bytes", string.Empty) : _scenename;
        _scenename = _scenename.EndsWith(".unity") ? _scenename : _scenename + ".unity";

        bool _res = LoaderManager.LoadSceneAsync(_scenename, _FinishdCall);
        
        if(_res)
        {
            AutoManagement(_scenename);
        }
        
        return _res;
    }

    protected bool LoadScene(string _scenename)
    {
        _scenename = _scenename.EndsWith(".bytes") ? _scenename.Replace(".bytes", string.Empty) : _scenename;
        _scenename = _scenename.EndsWith(".unity") ? _scenename : _scenename + ".unity";
        bool _res = LoaderManager.LoadScene(_scenename);

        if (_res)
        {
            AutoManagement(_scenename);
        }

        return _res;
    }

	protected void AutoManagement(string _name)
	{
        if (string.IsNullOrEmpty(_name))
        {
            return;
        }
        if (mUsedResList == null)
        {
            mUsedResList = new List<string>();
        }
        mUsedResList.Add(_name);
    }

	/// <summary>
	/// Coroutines are stopped first, then tasks are disposed in reverse order, then every recorded
	/// resource is released. Both collections are set to null, so a later RegTask or load starts
	/// with a new one.
	/// </summary>
	public virtual void Dispose()
    {
        StopAllCoroutine();
        
        if (TaskList != null)
        {
            int count = TaskList.Count;
            for (int i = count - 1; i >= 0; --i)
            {
                TaskList[i].Dispose();
            }
            
            TaskList.Clear();
            TaskList = null;
        }

        if (mUsedResList != null)
        {
			for(int i = mUsedResList.Count,j=0;j<i;j++)
			{
                LoaderManager.ReleaseAsset(mUsedResList[j]);
			}

            mUsedResList.Clear();
            mUsedResList = null;
        }
    }
}
