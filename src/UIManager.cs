using System.Collections.Generic;
using UnityEngine;
using LitEngine;
using LitEngine.ScriptInterface;

/// <summary>
/// Loads each view once under the UI root, named after its key, and keeps the show and hide caches
/// that UIBase reports to. Showing a view never hides another one.
/// </summary>
public class UIManager : BaseManager
{
    private GameObject mRoot;
    private Dictionary<string, UIBase> mViews = new Dictionary<string, UIBase>();
    private HashSet<string> mShowCache = new HashSet<string>();
    private HashSet<string> mHideCache = new HashSet<string>();
    // Keys last shown as overlays; they stay above every screen.
    private List<string> mOverlays = new List<string>();

    public UIManager()
    {
    }

    public override bool Init()
    {
        if (!base.Init()) return false;

        mRoot = new GameObject("UIRoot");
        GameObject.DontDestroyOnLoad(mRoot);
        return true;
    }

    /// <summary>
    /// _screenLayer true: a screen or popup, drawn above the other screens. False: an overlay (the
    /// guide, the loading screen), drawn above every screen, also those shown after it.
    /// The view's Awake and OnEnable have run when this returns.
    /// </summary>
    public UIBase Show(string _key, bool _screenLayer)
    {
        UIBase ui;
        if (!mViews.TryGetValue(_key, out ui))
        {
            Object res = LoaderManager.LoadAsset(_key);
            if (res == null)
            {
                DLog.LogError("UIManager:没有找到界面 " + _key);
                return null;
            }
            GameObject obj = (GameObject)Object.Instantiate(res);
            // UIBase hands gameobject.name to DisPlayManager, which groups by the key.
            obj.name = _key;
            obj.transform.SetParent(mRoot.transform, false);
            ui = obj.GetComponent<UIInterface>().ScriptObject as UIBase;
            ui.Init(_key);
            mViews.Add(_key, ui);
        }

        mOverlays.Remove(_key);
        ToFront(ui);
        if (_screenLayer)
        {
            for (int i = 0; i < mOverlays.Count; i++)
            {
                ToFront(mViews[mOverlays[i]]);
            }
        }
        else
        {
            mOverlays.Add(_key);
        }

        ui.SetActive(true);
        return ui;
    }

    private void ToFront(UIBase _ui)
    {
        _ui.transform.SetSiblingIndex(mRoot.transform.childCount - 1);
    }

    public void Hide(string _key)
    {
        UIBase ui;
        if (mViews.TryGetValue(_key, out ui))
        {
            ui.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every view in the show cache but _except. Views that keep out of the caches (the
    /// loading screen, the guide) are left alone.
    /// </summary>
    public void HideAll(string _except = null)
    {
        foreach (string key in new List<string>(mShowCache))
        {
            if (key != _except)
            {
                Hide(key);
            }
        }
    }

    /// <summary>
    /// Disposes every hidden view; UIBase.Dispose removes it from the caches and from mViews.
    /// </summary>
    public void ReleaseAllHide()
    {
        foreach (string key in new List<string>(mHideCache))
        {
            UIBase ui;
            if (mViews.TryGetValue(key, out ui))
            {
                ui.Dispose();
            }
            RemoveFromAllCache(key);
        }
    }

    public bool IsShow(string _key)
    {
        return mShowCache.Contains(_key);
    }

    public void AddShowCache(string _key)
    {
        mHideCache.Remove(_key);
        mShowCache.Add(_key);
    }

    public void AddHideCache(string _key)
    {
        mShowCache.Remove(_key);
        mHideCache.Add(_key);
    }

    public void RemoveFromAllCache(string _key)
    {
        mShowCache.Remove(_key);
        mHideCache.Remove(_key);
        mOverlays.Remove(_key);
        mViews.Remove(_key);
    }
}
