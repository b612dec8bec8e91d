/*
 * Fills the end-of-race results screen from the current map module and saved player data.
 * InitGameMap must run first, because ShowCommon, ShowPvp and ShowPve all read mMap. ShowCommon
 * fills the shared header, then ShowPvp or ShowPve switches on one of the two panels and fills it.
 * Awake resolves each child by its path in the prefab, builds three AimStar helpers for the pve
 * objectives and loads the sprite array for rank icons. The buttons leave the screen through
 * StateManager state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ScriptProject.Config;
using ScriptProject.Player;

public class UIEndGame : UIBase 
{
    /// <summary>
    /// 战斗结束时的数据
    /// </summary>
    public class ShowPvpData
    {
        /// <summary>
        /// 最高时速
        /// </summary>
        public float TopSpeed;

        /// <summary>
        /// 玩家游戏名次
        /// </summary>
        public int GameRankings;
    }


    /// <summary>
    /// Wraps one pve objective slot: its required value, its got and not-got variants, and a marker
    /// inside the got variant for a star earned for the first time.
    /// </summary>
    public class AimStar
    {
        public Transform parent;
        public Text aimValue;
        public Transform noGotObject;
        public Transform gotObject;
        public Transform firstGot;

        public AimStar(Transform rootObject)
        {
            parent = rootObject;
            aimValue = parent.Find("aimvalue").GetComponent<Text>();
            noGotObject = parent.Find("noget");
            gotObject = parent.Find("get");
            firstGot = gotObject.Find("jigsawiconnew");
        }

        /// <summary>
        /// The first-got marker lives under the got variant, so it can only be visible when got is
        /// true.
        /// </summary>
        public void SetGotStar(bool got, int typevalue, bool isFirst = false)
        {
            aimValue.text = typevalue.ToString();
            gotObject.gameObject.SetActive(got);
            noGotObject.gameObject.SetActive(!got);
            if (isFirst)
            {
                firstGot.gameObject.SetActive(true);
            }
            else
            {
                firstGot.gameObject.SetActive(false);
            }
        }
    }

    protected ScriptProject.Module.GameMapBaseModule mMap;
    //通用信息
    protected Transform mCommon;
    /// <summary>
    ///  时长数字
    /// </summary>
    protected Text mWinTime;
    /// <summary>
    /// 赢Or输
    /// </summary>
    protected Text mWinOrLose;
    /// <summary>
    /// 地图名
    /// </summary>
    protected Text mMapName;

    //pvp
    protected Transform pvpObject;

    //经验条
    protected Transform mRank;
    protected Image mXpbar;
    protected Text mAllxptext;
    protected Text mGetxptext;
    protected Transform mRankUp;
    protected Image mRankicon;

    /// <summary>
    /// 最高时速
    /// </summary>
    protected Text mTopSpeed;
    /// <summary>
    /// 时长记录
    /// </summary>
    protected Transform newTimeRecord;

    /// <summary>
    /// 速度记录
    /// </summary>
    protected Transform topSpeedRecord;

    //pve
    protected Transform pveObject;
    protected Transform aims;
    protected Transform unlockObject;


    /// <summary>
    /// Slots aim0 to aim2, indexed alongside cfg.typevalues in ShowPve.
    /// </summary>
    protected AimStar[] aimArray = new AimStar[3];



    protected AudioClip mLevupClip = null;
    protected string mLevupSound;

    protected const string spritesname = "ui_sprite_0420_2.prefab";
    protected SpriteArray sprites;


    public UIEndGame(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
    {
    }

    /// <summary>
    /// Only the rank-up sound's asset name is read here; the clip is loaded on the first rank-up in
    /// ShowPvp and kept in mLevupClip.
    /// </summary>
    protected void Awake()
    {
        sprites = ((GameObject)LoadAsset(spritesname)).GetComponent<SpriteArray>();

        mCommon = transform.Find("common");

        mWinTime = mCommon.Find("timevalue").GetComponent<Text>();
        mMapName = mCommon.Find("mapname").GetComponent<Text>();
        mWinOrLose = mCommon.Find("position").Find("positionvalue").GetComponent<Text>();


        pvpObject = transform.Find("pvp");
        mRank = pvpObject.Find("rank");
        mXpbar = mRank.Find("xpbar").Find("xp").GetComponent<Image>();
        mAllxptext = mRank.Find("allxp").Find("allxpnum").GetComponent<Text>();
        mGetxptext = mRank.Find("getxp").Find("getxpnum").GetComponent<Text>();
        mRankUp = mRank.Find("rankup");
        mRankicon = mRank.Find("rankicon").GetComponent<Image>();

        mTopSpeed = pvpObject.Find("topspeed").Find("speedvalue").GetComponent<Text>();
        newTimeRecord = pvpObject.Find("timerecord");
        topSpeedRecord = pvpObject.Find("topspeed").Find("record");

        pveObject = transform.Find("pve");
        aims = pveObject.Find("aim");
        for (int i = 0; i < 3; ++i)
        {
            aimArray[i] = new AimStar(aims.Find($"aim{i}"));
        }

        unlockObject = transform.Find("unlocktag");

        mLevupSound = AppMain.Get<ConfigManager>().Get<AudioConfig>()[8].a_res_name;



    }

    public void InitGameMap(ScriptProject.Module.GameMapBaseModule _map)
    {
        mMap = _map;
    }

    public void ShowCommon()
    {
        var languageCfg = AppMain.Get<ConfigManager>().Get<LanguageConfig>();
        mMapName.text = languageCfg[mMap.Map.Mapcfg.mapname].context;
        // A finished racer gets language id 1000 plus its rank, e.g. rank 2 gives 1002, while an
        // unfinished one gets 1000. A missing entry shows a placeholder text.
        var resultTextId = mMap.Self.IsFinished ? 1000 + mMap.Self.Carctl.NowRank : 1000;
        var resultConfig = languageCfg[resultTextId];
        mWinOrLose.text = resultConfig != null ? resultConfig.context : "No String!";
        if (mMap.Self.IsFinished)
        {
            // Splits seconds into minutes, seconds and truncated hundredths, e.g. 125.678 gives 2,
            // 5 and 67, shown as 02:05:67.
            var time = mMap.Self.UseTime;
            var fraction = time - (int)time;
            var wholeSeconds = (int)(time - fraction);
            var minutes = wholeSeconds / 60;
            var seconds = wholeSeconds % 60;
            var hundredths = (int)(fraction * 100);
            mWinTime.text = string.Format("{0:d2}:{1:d2}:{2:d2}", minutes, seconds, hundredths);
        }
        else
            mWinTime.text = "00:00:00";
    }

    public void ShowPvp(ShowPvpData newPvpData)
    {
        pveObject.gameObject.SetActive(false);
        pvpObject.gameObject.SetActive(true);
     
        var pvpMapData = PlayerData.Pvp.GetPvpMapData(mMap.Map.MapId);

        // Multiplying by 3.6 turns metres per second into km/h; the two decimals are truncated and
        // drawn smaller with a rich-text size tag.
        float maxSpeed = mMap.Self.Carctl.GameMaxSpeed * 3.6f;
        int wholeSpeed = (int)maxSpeed;
        int speedDecimals = (int)((maxSpeed - wholeSpeed) * 100);

        mTopSpeed.text = $"{wholeSpeed}.<size=30>{speedDecimals:d2}</size>  km/h";
        // With no stored data for this map both badges show. Otherwise speed counts as a record
        // when it is higher than LastMaxSpeed, and time when it is lower than LastUseTime.
        if (pvpMapData == null || pvpMapData.MaxSpeed > pvpMapData.LastMaxSpeed)
        {
            topSpeedRecord.gameObject.SetActive(true);
        }
        else
        {
            topSpeedRecord.gameObject.SetActive(false);
        }

        if (pvpMapData == null || pvpMapData.LastUseTime > pvpMapData.UseTime)
        {
            newTimeRecord.gameObject.SetActive(true);
        }
        else
        {
            newTimeRecord.gameObject.SetActive(false);
        }

        RankConfig.ConfigData rankCfg = AppMain.Get<ConfigManager>().Get<RankConfig>()[PlayerData.Pvp.Level];


        // Writes the sign explicitly, e.g. +12 or -5.
        mGetxptext.text = PlayerData.Pvp.LastAddXp >= 0 ? "+" + PlayerData.Pvp.LastAddXp.ToString()
                    : "-" + Mathf.Abs(PlayerData.Pvp.LastAddXp).ToString();

        mAllxptext.text = PlayerData.Pvp.Xp.ToString();
        mRankicon.sprite = sprites[AppMain.Get<ConfigManager>().Get<RankConfig>()[PlayerData.Pvp.Level].icon];
        // Share of the rank's xp span, e.g. rankmin 100, rankmax 300 and Xp 150 give 0.25; a
        // rankmax of zero or below draws a full bar.
        mXpbar.fillAmount = rankCfg.rankmax > 0 ? (float)(PlayerData.Pvp.Xp - rankCfg.rankmin) / (rankCfg.rankmax - rankCfg.rankmin) : 1f;


        // A rise over LastRank shows the badge and plays the sound, loading the clip on first use.
        if (PlayerData.Pvp.LastRank < PlayerData.Pvp.Rank)
        {
            mRankUp.gameObject.SetActive(true);
            if (mLevupClip == null)
            {
                mLevupClip = (AudioClip)LoadAsset(mLevupSound);
            }
            LitEngine.PlayAudioManager.PlaySound(mLevupClip);
        }
        else
            mRankUp.gameObject.SetActive(false);

    }
    public void ShowPve()
    {
        pveObject.gameObject.SetActive(true);
        pvpObject.gameObject.SetActive(false);
        // The cast throws InvalidCastException unless mMap is a PveGameMapModule, so ShowPve,
        // BtnUnlockNewCarGoto and PveReStartBtn suit pve maps only.
        var map = (ScriptProject.Module.PveGameMapModule)mMap;
        var level = PlayerData.Pve.GetSecondLevel(map.PveConfig.id);
        var lastLevel = PlayerData.Pve.LastSmallPass;
        var cfg = AppMain.Get<ConfigManager>().Get<PVESecondMapConfig>()[map.PveConfig.id];
        var gotStar = false;
        var lastGotStar = false;
        // Bit i of Stars marks objective i, e.g. Stars 5 (binary 101) lights slots 0 and 2. A star
        // is new when it is set now but not in LastSmallPass; a null record leaves its flag false.
        for (int i = 0; i < 3; ++i)
        {
            if (level != null)
            {
                gotStar = (level.Stars >> i & 1) == 1;
            }
            if (lastLevel != null)
            {
                lastGotStar = (lastLevel.Stars >> i & 1) == 1;
            }
            aimArray[i].SetGotStar(gotStar, cfg.typevalues[i], gotStar && !lastGotStar);
        }

        //解锁新车
        if (map.NewCarCfg != null)
        {
            unlockObject.gameObject.SetActive(true);
            var textName = unlockObject.Find("carname").GetComponent<Text>();
            textName.text = map.NewCarCfg.name;
        }
        else
            unlockObject.gameObject.SetActive(false);
    }
    public override void Rest()
    {

    }
    #region  按钮事件
    /// <summary>
    /// BackToMainBtn, PveGoOnBtn and BtnUnlockNewCarGoto switch to LoginState with a destination
    /// name; PveReStartBtn switches to PveRestState with the pve id.
    /// </summary>
    protected void BackToMainBtn()
    {
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.LoginState>("main");
    }

    protected void PveGoOnBtn()
    {
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.LoginState>("pve");
    }

    protected void PvpGoOnBtn()
    {

    }

    /// <summary>
    /// Go去解锁车技
    /// </summary>
    protected void BtnUnlockNewCarGoto()
    {
        var map = (ScriptProject.Module.PveGameMapModule)mMap;
        // Passes the new car's id along with the garage destination.
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.LoginState>("garage", map.NewCarCfg.id);
    }

    protected void PveReStartBtn()
    {
        var map = (ScriptProject.Module.PveGameMapModule)mMap;
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.PveRestState>(map.PveConfig.id);
    }

    #endregion

}
