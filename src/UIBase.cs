/*
 * Base for script-side UI panels wrapped around a UIInterface host. Showing and hiding toggle the
 * host and record the panel's Key in UIManager's show or hide cache. ViewState changes only in the
 * constructor and in the two animation-end methods. A hide requested with autorelease disposes the
 * panel once its hide animation ends.
 */
using UnityEngine;

using LitEngine.ScriptInterface;

/// <summary>
/// UI基类
/// </summary>
public abstract class UIBase : BaseObject
{
    public UIBase(UIInterface _parent)
    {
        Parent = _parent;

        transform = Parent.transform;
        gameobject = transform.gameObject;

        ViewState = UIViewState.kuihide;
    }

    #region 参数属性
    public UIViewState ViewState { get; protected set; }

    public Transform transform { get; private set; }
    public GameObject gameobject { get; private set; }
    public UIInterface Parent { get; private set; }
    public bool Actived { get; private set; }

    #endregion

    #region 初始化（构造之后的初始化方法）

    /// <summary>
    /// Called after construction; the Key set here is what UIManager's caches use for this panel.
    /// </summary>
    public void Init(string newKey)
    {
        Key = newKey;
        AutoManagement(Key);
    }

    #endregion

    #region 数据（左参数）

    private object mData;
    public virtual void SetData(object newData)
    {
        mData = newData;
    }

    #endregion

    #region 显示与隐藏



    protected virtual UIBase ShowOther(string _key)
    {
        return AppMain.Get<UIManager>().Show(_key, true);
    }

    protected virtual void HideOther(string _key)
    {
        AppMain.Get<UIManager>().Hide(_key);
    }

    protected virtual void ShowSelf()
    {
        AppMain.Get<UIManager>().AddShowCache(Key);
        Parent.SetActive(true);
    }

    protected bool mOnhiderelease = false;
    protected virtual void HideSelf(bool _autorelease = false)
    {
        mOnhiderelease = _autorelease;
        AppMain.Get<UIManager>().AddHideCache(Key);
        Parent.SetActive(false);
    }

    public virtual void SetActive(bool _active, bool _autorelease = false)
    {
        Actived = _active;
        if (_active)
        {
            ShowSelf();
        }
        else
        {
            HideSelf(_autorelease);
        }
    }

    protected bool isDisposed = false;
    public override void Dispose()
    {
        // The guard makes a second call, such as one from OnHideAnimationEnd after an earlier
        // Dispose, do nothing.
        if (isDisposed) return;
        isDisposed = true;

        AppMain.Get<UIManager>().RemoveFromAllCache(Key);
        GameObject.Destroy(gameobject);
        base.Dispose();
    }

    protected void OnShowAnimationEnd()
    {
        ViewState = UIViewState.kuishow;
        AppMain.Get<DisPlayManager>().Show(gameobject.name);
    }

    protected void OnHideAnimationEnd()
    {
        ViewState = UIViewState.kuihide;
        // The flag comes from the most recent HideSelf call.
        if (mOnhiderelease) 
        {
            Dispose();
        }

        // Unity's Destroy takes effect only at the end of the frame, so gameobject.name can still
        // be read here after Dispose.
        AppMain.Get<DisPlayManager>().ClearGroup(gameobject.name);
    }

    #endregion

    public string Key { get; protected set; }

    public enum UIViewState
    {
        //没有
        kuinone,
        //已显示
        kuishow,
        //已隐藏
        kuihide,
    }

    public virtual void Rest() { }
}
