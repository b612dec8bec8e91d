/*
 * Reference-counts loading requests. Each ShowSelf adds one and shows the parent on the first
 * request, and HideSelf hides it only when the count falls to zero, so two shows need two hides.
 */
using LitEngine.ScriptInterface;

public class UILoading : UIBase
{
    protected int mShowCount;
    protected bool mIsshow;

    public UILoading(UIInterface _parent) : base(_parent)
    {
    }

    protected override void ShowSelf()
    {
        mShowCount++;
        if (!mIsshow)
        {
            mIsshow = true;
            Parent.SetActive(true);
        }
    }

    protected override void HideSelf(bool _autorelease = false)
    {
        if (!mIsshow) return;
        mShowCount--;
        if (mShowCount <= 0 && mIsshow)
        {
            mShowCount = 0;
            mIsshow = false;
            mOnhiderelease = _autorelease;
            Parent.SetActive(false);
        }
    }
}
