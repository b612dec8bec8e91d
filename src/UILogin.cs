/*
 * Start screen whose start button logs and switches the StateManager to HallState with a null
 * argument.
 */
using LitEngine.ScriptInterface;
using ScriptProject.Player;
using ScriptProject.State;

public class UILogin : UIBase
{
    public UILogin(UIInterface _parent) : base(_parent)
    {
    }

    protected void StartBtn()
    {
        DLog.Log("StartBtn");
        AppMain.Get<StateManager>().ChangeState<HallState>(null);
    }
}
