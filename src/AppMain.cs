/*
 * Singleton root of the game scripts that owns every manager and ticks the ones that need it. The
 * constructor publishes itself as Main before adding managers, so a manager's Init can already
 * call AppMain.Get for managers added earlier, which is why ConfigManager comes first. It then
 * sets up the audio mixer groups, registers its own Update with a fixed time step, prepares a new
 * player and switches to LoginState. Update ticks only the managers added with needUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using LitEngine;
using LitEngine.UpdateSpace;
using ScriptProject;
using ScriptProject.State;
using ScriptProject.Player;

public sealed class AppMain {

    #region 全局属性 TimeScale,全局缩放比例   DeltaTime,每帧时间(受TimeScale影响)   DeltaTimeNoScale,每帧时间(不受TimeScale影响)
    public static AppMain Main { get; private set; }
    private static float _TimeScale = 1.0f;
    /// <summary>
    /// 全局缩放比例。改值会决定所有和时间相关的系数。
    /// </summary>
    public static float TimeScale
    {
        set
        {
            _TimeScale = value;
            // Also applies the scale to Unity's own clock, so anything driven by Unity's
            // Time.deltaTime follows the same scale.
            Time.timeScale = value;
        }
        get
        {
            return _TimeScale;
        }
    }
    /// <summary>
    /// 地址每帧时间(受TimeScale影响)
    /// </summary>
    public static float DeltaTime {
        get {
            // Uses the fixed step, not Unity's frame time: with TimeScale 0.5 this returns 0.2 ×
            // 0.5 = 0.1.
            return AppMainTimeStep * _TimeScale;
        }
    }

    /// <summary>
    /// 地址每帧时间(不受TimeScale影响)
    /// </summary>
    public static float DeltaTimeNoScale
    {
        get
        {
            return AppMainTimeStep;
        }
    }
    #endregion

    // 每帧调用的时间。
    private const float AppMainTimeStep = 0.2f;

    private Dictionary<System.Type, BaseManager> mMgrs;
    private List<BaseManager> updateList;
    private int updateCount;

    public AppMain()
    {
        // A second construction logs and returns before any field is set, so Main keeps pointing
        // at the first instance.
        if (Main != null)
        {
            DLog.LogError("AppMain 只可创建一次。请使用 AppMain.Main获取。");
            return;
        }
        Main = this;
        mMgrs = new Dictionary<System.Type, BaseManager>();
        updateList = new List<BaseManager>();
        DLog.Log("AppMain Start.");

        AddMgr<ConfigManager>();
        AddMgr<UIManager>();
        AddMgr<TaskManager>(needUpdate: true);
        AddMgr<StateManager>(needUpdate: true);
        AddMgr<NetManager>();
        AddMgr<GuideManager>();
        AddMgr<AchievementManager>();
        AddMgr<QuestManager>();
        AddMgr<DisPlayManager>();

        InitAudioMix();

        UpdateBase u = GameCore.CodeTool.GetUpdateObjectAction("Update", GetType().FullName, this);
        // MaxTime is set to the same step that DeltaTime reports.
        u.MaxTime = AppMainTimeStep;
        GameUpdateManager.RegUpdate(u);
        SDKTool.UmEvent("AppStart", string.Empty);
        if (PlayerData.Player.IsNewPlayer)
        {
            PlayerData.Player.InitNewPlayer();
        }
        DLog.Log("AppMain Inited.");
        //跳转到登录界面！
        Get<StateManager>().ChangeState<LoginState>();
    }

    void AddMgr<T>(bool needUpdate = false) where T : BaseManager, new()
    {
        T mgr = new T();
        // Init runs before the manager is registered in mMgrs, so a manager cannot look itself up
        // through Get during its own Init.
        mgr.Init();
        mMgrs.Add(typeof(T), mgr);
        if(needUpdate)
        {
            updateList.Add(mgr);
            updateCount = updateList.Count;
        }
    }

    /// <summary>
    /// 初始化音乐混合器
    /// </summary>
    void InitAudioMix()
    {
        AudioMixer mixer = (AudioMixer)LoaderManager.LoadAsset("gameaudiomix.mixer");
        PlayAudioManager.BackMusicMixer = mixer.FindMatchingGroups("backmusic")[0];
        PlayAudioManager.SoundMixer = mixer.FindMatchingGroups("sound")[0];
    }

    /// <summary>
    /// 根据类型管理类。
    /// </summary>
    /// <param name="_type">typeof(YourManager)</param>
    /// <returns>对应类型的管理类。经过强制类型转换后可使用。</returns>
    public BaseManager this[System.Type _type]
    {
        get
        {
            if (mMgrs.ContainsKey(_type))
                return mMgrs[_type];

            // An unknown type yields null after logging, so Get<T> also returns null for it.
            DLog.LogErrorFormat("AppMain:未知 type = {0}", _type);
            return null;
        }
    }

    public static T Get<T>() where T : BaseManager
    {
        return Main[typeof(T)] as T;
    }

    void Update()
    {
        for (int i = 0; i < updateCount; i++)
        {
            updateList[i].Update();
        }
    }

}
