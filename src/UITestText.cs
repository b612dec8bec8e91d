/*
 * Panel with no behaviour beyond the base constructor.
 */
using LitEngine.ScriptInterface;

public class UITestText : UIBase
{
    public UITestText(UIInterface _parent) : base(_parent)
    {
    }
}
