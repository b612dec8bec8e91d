using ScriptProject.State;

/// <summary>
/// Runs one state at a time. A state change quits and disposes the old state and enters the new
/// one; the loading screen covers the new state until it reaches kst_loadend.
/// </summary>
public class StateManager : BaseManager
{
    private const string cLoadingUI = "uiloading.prefab";
    private StateBase mState;
    private StateBase mNextState;
    private bool mLoadingShown;

    public StateManager()
    {
    }

    /// <summary>
    /// The new state is entered on the next Update. A second request before then replaces it.
    /// </summary>
    public void ChangeState<T>(params object[] _params) where T : StateBase, new()
    {
        if (mNextState != null)
        {
            mNextState.Dispose();
        }
        mNextState = new T();
        mNextState.SetStateData(_params);
    }

    public void ChangeStateImmediately<T>(params object[] _params) where T : StateBase, new()
    {
        ChangeState<T>(_params);
        EnterNextState();
    }

    /// <summary>
    /// Order: old OnQuit, old Dispose, show the loading screen, new OnEnter.
    /// </summary>
    private void EnterNextState()
    {
        StateBase state = mNextState;
        mNextState = null;
        if (mState != null)
        {
            mState.OnQuit();
            mState.Dispose();
        }
        mState = state;

        if (!mLoadingShown)
        {
            mLoadingShown = true;
            AppMain.Get<UIManager>().Show(cLoadingUI, false);
        }
        mState.OnEnter();
    }

    /// <summary>
    /// Run is called once the state reaches kst_loadend (after the loading screen is hidden), and
    /// Update on the ticks after that while it is kst_normal.
    /// </summary>
    public override void Update()
    {
        if (mNextState != null)
        {
            EnterNextState();
        }
        if (mState == null) return;

        if (mState.State == State_State.kst_loadend)
        {
            if (mLoadingShown)
            {
                mLoadingShown = false;
                AppMain.Get<UIManager>().Hide(cLoadingUI);
            }
            mState.Run();
        }
        else if (mState.State == State_State.kst_normal)
        {
            mState.Update();
        }
    }
}
