/*
 * Runs the pvp matchmaking wait as a small step machine driven by Update. It counts up on a
 * searching panel, switches to a found panel with a sound, then picks a random map for the
 * player's rank and enters the race state. Rest, called from OnEnable, restarts the sequence each
 * time the screen is shown. When the static sDebugUI flag is set, Rest instead fills map and car
 * dropdowns from config and parks the step at 99, where Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.Module;


/// <summary>
/// 寻找玩家界面
/// </summary>
public class UIFindPlayer : UIBase
{
    public static bool sDebugUI = false;

    private Transform mSearching;
    private Transform mFound;
    private Image mRankicon;

    private Transform mDebugUI;
    protected Dropdown mMapList;
    protected Dropdown mCarList;

    private Text mWaittime;
    private int mTimer;
    /// <summary>
    /// Step values: 0 is searching, 1 is found and 99 is debug. After entering the game the step is
    /// 2, which no case handles, so Update idles.
    /// </summary>
    private int mStep;
    private int mMaxTime = 4;

    private int mFoundMaxTime = 1;

    protected string mFoundclipname;
    protected AudioClip mFoundclip = null;

    protected const string spritesname = "ui_sprite_0420_2.prefab";
    protected SpriteArray sprites;

    public UIFindPlayer(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
    {

    }
    private void Awake()
    {
        sprites = ((GameObject)LoadAsset(spritesname)).GetComponent<SpriteArray>();


        mSearching = transform.Find("search");
        mFound = transform.Find("found");
        mWaittime = mSearching.Find("time").GetComponent<Text>();
        mRankicon = transform.Find("rank").GetComponent<Image>();
        mDebugUI = transform.Find("DebugUI");
        mMapList = mDebugUI.Find("MapList").GetComponent<Dropdown>();
        mCarList = mDebugUI.Find("CarList").GetComponent<Dropdown>();

        mFoundclipname = AppMain.Get<ConfigManager>().Get<AudioConfig>()[10].a_res_name;

        mFoundclip = (AudioClip)LoadAsset(mFoundclipname);

        Parent.SetUpdateInterval(1f);
    }

    protected void OnEnable()
    {
        this.Rest();
        mRankicon.sprite = sprites[AppMain.Get<ConfigManager>().Get<RankConfig>()[PlayerData.Pvp.Level].icon];
    }
    public override void Rest()
    {
        mTimer = 0;
        if (sDebugUI)
        {
            this.ReadCfg();
            mDebugUI.gameObject.SetActive(true);
            mSearching.gameObject.SetActive(false);
            mFound.gameObject.SetActive(true);
            mStep = 99;
        }
        else
        {
            mStep = 0;
            mDebugUI.gameObject.SetActive(false);
            mSearching.gameObject.SetActive(true);
            mFound.gameObject.SetActive(false);
        }

    }
    public void Update()
    {
        switch (mStep)
        {
            case 0:
                mTimer++;
                mWaittime.text = mTimer.ToString();
                // Counts Update calls, e.g. with mMaxTime 4 the text shows 1 to 4 and the switch
                // happens on the fourth call.
                if (mTimer < mMaxTime) return;

                mSearching.gameObject.SetActive(false);
                mFound.gameObject.SetActive(true);
                mTimer = 0;
                mStep++;
                if (mFoundclip != null)
                {
                    LitEngine.PlayAudioManager.PlaySound(mFoundclip);
                }
                break;
            case 1:
                mTimer++;
                // With mFoundMaxTime 1, the first call in this step already reaches the limit, so
                // the game starts one Update after the found panel appears.
                if (mTimer < mFoundMaxTime) return;
                mTimer = 0;
                mStep++;
                InToGame();
                break;
            case 99:
                break;
        }


    }

    private void InToGame()
    {
        int[] mapids = AppMain.Get<ConfigManager>().Get<RankConfig>()[PlayerData.Pvp.Level].maps;
        // Random.Range with ints excludes the upper bound, so every index of the rank's map list
        // can come up.
        int mapindex = UnityEngine.Random.Range(0, mapids.Length);
        int mapid = mapids[mapindex];

        PvpGameMapModule map = new PvpGameMapModule(mapid);
        int aicount = map.Map.Mapcfg.ailist.Length + 1;
        // Draws a start index from 0 to aicount minus one, e.g. 3 AI entries give Range(0, 400),
        // so 0 to 399, which divides down to 0 to 3.
        int index = UnityEngine.Random.Range(0, aicount * 100) / 100;

        map.InitSelf(index, -1);
        map.InitAIPlayers();

        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.InGameState>(map);

    }

    private void InToPveGame(int _pveid)
    {
        PveGameMapModule map = new PveGameMapModule(_pveid);
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.PVEInGameState>(map);
    }

    private void BtnGo()
    {
        // Starts pve id 1 directly, skipping the search steps.
        InToPveGame(1);
    }

    private void ReadCfg()
    {
        this.mMapList.ClearOptions();
        this.mCarList.ClearOptions();
        var mapCfg = AppMain.Get<ConfigManager>().Get<MapConfig>();
        foreach (var id in mapCfg.Keys)
        {
            this.mMapList.options.Add(new Dropdown.OptionData(id.ToString()));
        }
        this.mMapList.RefreshShownValue();
        var carCfg = AppMain.Get<ConfigManager>().Get<CarTalentConfig>();
        foreach (var id in carCfg.Keys)
        {
            this.mCarList.options.Add(new Dropdown.OptionData(id.ToString()));
        }
        this.mCarList.RefreshShownValue();
    }
}
