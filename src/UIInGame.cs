/*
 * Drives the in-game HUD and touch controls for the local player. InitGameMap stores the map, its
 * InGameModule and the map's Self player. It then calls InitMsgUI, which hands the player's
 * PlayerMsgUpdt every text, image and transform it will update, including one mileage icon per
 * player, and sets mUIInit last. Control handlers forward input only while module.IsNormal is true
 * and a player is set, while the pause handlers go straight to the module. Rest, also run from
 * OnDestroy, clears mUIInit and drops the player, so later input is ignored.
 */
using System;
using LitEngine.ScriptInterface;
using ScriptProject.Car;
using ScriptProject.Module;
using ScriptProject.Player;
using ScriptProject.State;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using ScriptProject.Config;

public class UIInGame : UIBase
{
    protected Transform PauseUI;

    protected GameMapBaseModule mMap;
    protected InGameModule module;

    protected CarPlayerHumen mPlayer;

    public UIInGame(UIInterface _parent) : base(_parent)
    {
    }

    protected Transform PauseButton { get; private set; }

    /// <summary>
    /// Hides the pause panel up front; ShowPve and ShowPvp later decide whether the pause button
    /// itself is visible.
    /// </summary>
    void Awake()
    {
        PauseButton = transform.Find("btnpause");
        PauseUI = transform.Find("pauseinterface");
        ShowPauseUI(false);
    }

    void InitMsgUI()
    {
        // 多人联网对战 名次显示
        mPlayer.PlayerMsgUpdt.Srecount = transform.Find("srecount").GetComponent<Text>();

        // 单人人机对战 名次，圈数显示
        mPlayer.PlayerMsgUpdt.Pos = transform.Find("lefttop/pos/posnum").GetComponent<Text>();
        mPlayer.PlayerMsgUpdt.Lap = transform.Find("lefttop/lap/lapnum").GetComponent<Text>();

        //速度显示
        mPlayer.PlayerMsgUpdt.SpeedObj = transform.Find("speed");
        mPlayer.PlayerMsgUpdt.Speed = mPlayer.PlayerMsgUpdt.SpeedObj.Find("value").GetComponent<Text>();
        mPlayer.PlayerMsgUpdt.SpeedObj.gameObject.SetActive(true);
        mPlayer.PlayerMsgUpdt.Speed.text = string.Empty;

        // 倒计时
        mPlayer.PlayerMsgUpdt.EndNumObj = transform.Find("endcount");
        mPlayer.PlayerMsgUpdt.EndTimer = mPlayer.PlayerMsgUpdt.EndNumObj.GetComponent<Text>();
        mPlayer.PlayerMsgUpdt.EndNumObj.gameObject.SetActive(false);

        //能量喷射特效
        mPlayer.PlayerMsgUpdt.powerEffect = transform.Find("ctl/btnspraytip").gameObject;
        mPlayer.PlayerMsgUpdt.powerEffect.SetActive(false);

        //能量条
        Transform powerBar = transform.Find("energybar");
        powerBar.gameObject.SetActive(true);
        mPlayer.PlayerMsgUpdt.PowerBar = powerBar.Find("bar").GetComponent<Image>();
        mPlayer.PlayerMsgUpdt.PowerTag = new Image[3];
        mPlayer.PlayerMsgUpdt.PowerTag[0] = powerBar.Find("energy1").GetComponent<Image>();
        mPlayer.PlayerMsgUpdt.PowerTag[1] = powerBar.Find("energy2").GetComponent<Image>();
        mPlayer.PlayerMsgUpdt.PowerTag[2] = powerBar.Find("energy3").GetComponent<Image>();
        mPlayer.PlayerMsgUpdt.PowerBar.fillAmount = 0;

        // 路程条
        mPlayer.PlayerMsgUpdt.allileage = mMap.Self.Carctl.Alllen * mMap.Self.MaxCircleNumber;

        var mapBar = transform.Find("simplemap").Find("map");
        mPlayer.PlayerMsgUpdt.ileageMapBar = (RectTransform)mapBar;
        // The map bar's starting anchored position and width are cached here, before any rival
        // icons are added under it.
        mPlayer.PlayerMsgUpdt.mapBarPos = ((RectTransform)mapBar).anchoredPosition;
        mPlayer.PlayerMsgUpdt.maxIleageBarLenght = ((RectTransform)mapBar).sizeDelta.x;
        mPlayer.PlayerMsgUpdt.selfIcon = mapBar.Find("you");
        mPlayer.PlayerMsgUpdt.ileageBar = mapBar.Find("valuebar").GetComponent<Image>();
        mPlayer.PlayerMsgUpdt.ileageBar.fillAmount = 0;

        int max = mMap.PlayerCount;
        mPlayer.PlayerMsgUpdt.playersIcons = new CarMessageUpdate.PlayerIleageIcon[max];
        Transform rivalTemp = mapBar.Find("rivaltemp");
        rivalTemp.gameObject.SetActive(false);
        Vector3 scale = Vector3.one;
        // Builds one icon per entry of Playerlist, at the same index. The local player reuses the
        // existing "you" icon, and every other player gets a clone of the hidden rivaltemp under
        // the same parent, named by its index and tied to that player's Carctl.
        for(int i = 0; i < max; ++i)
        {
            if (mMap.Playerlist[i].Equals(mMap.Self))
            {
                mPlayer.PlayerMsgUpdt.playersIcons[i] = new CarMessageUpdate.PlayerIleageIcon((RectTransform)mPlayer.PlayerMsgUpdt.selfIcon, mMap.Self.Carctl);
            }
            else
            {
                Transform newTrans = UnityEngine.Object.Instantiate(rivalTemp);
                newTrans.SetParent(rivalTemp.parent, true);
                newTrans.position = rivalTemp.position;
                newTrans.localScale = scale;
                newTrans.gameObject.SetActive(true);
                newTrans.name = i.ToString();
                mPlayer.PlayerMsgUpdt.playersIcons[i] = new CarMessageUpdate.PlayerIleageIcon((RectTransform)newTrans, mMap.Playerlist[i].Carctl);
            }
        }
        // Moving the "you" icon to the last sibling makes Unity UI draw it above the rival clones
        // just added.
        mPlayer.PlayerMsgUpdt.selfIcon.SetSiblingIndex(mapBar.childCount-1);
        // Set only after every reference above is assigned; Rest clears it again.
        mPlayer.PlayerMsgUpdt.mUIInit = true;
    }

    public void ShowPve()
    {
        PauseButton.gameObject.SetActive(true);
    }

    public void ShowPvp()
    {
        PauseButton.gameObject.SetActive(false);
    }

    public void ShowPauseUI(bool isShow)
    {
        PauseUI.gameObject.SetActive(isShow);
    }

    protected void OnDestroy()
    {
        Rest();
    }

    /// <summary>
    /// Must run before any control handler, since those read module before they check mPlayer;
    /// InitMsgUI also needs the HUD children it looks up to exist.
    /// </summary>
    public void InitGameMap(GameMapBaseModule _map)
    {
        mMap = _map;
        module = (InGameModule)mMap.IngameModule;
        mPlayer = mMap.Self;
        InitMsgUI();
    }

    /// <summary>
    /// 氮气按键事件
    /// </summary>
    protected void BuffBtn()
    {
        // Nitrogen fires only when UsePower returns true; the other control handlers share the
        // same IsNormal and player guards.
        if(false == module.IsNormal)
        {
            return;
        }
        if (mPlayer == null)
        {
            return;
        }
        if (mPlayer.UsePower())
        {
            mPlayer.UseNitrogen();
        }
    }

    /// <summary>
    /// 方向键按下
    /// </summary>
    protected void ButtonDown(string _key)
    {
        if (false == module.IsNormal)
        {
            return;
        }
        if (mPlayer == null)
        {
            return;
        }
        // The button passes the key's numeric KeyCode value as a string, so "97" becomes
        // (KeyCode)97, and non-numeric text makes int.Parse throw.
        KeyCode key = (KeyCode)int.Parse(_key);
        mPlayer.PlayerCtl.Inputkey(key, true);
    }
    /// <summary>
    /// 方向键抬起
    /// </summary>
    protected void ButtonUp(string _key)
    {
        if (false == module.IsNormal)
        {
            return;
        }
        if (mPlayer == null)
        {
            return;
        }
        KeyCode key = (KeyCode)int.Parse(_key);
        mPlayer.PlayerCtl.Inputkey(key, false);
    }
    /// <summary>
    /// 暂停
    /// </summary>
    protected void PauseBtn()
    {
        module.Pause();
    }

    private void UnPauseBtn()
    {
        module.UnPauseBackCount();
    }

    protected void PveGoOnBtn()
    {
        module.UnPause();
        AppMain.Get<StateManager>().ChangeState<LoginState>("pve");
    }

    protected void PveReStartBtn()
    {
        module.UnPause();
        // Only valid on a PVE map: mMap must be a PveGameMapModule or the cast throws, and the
        // restart state is keyed by that map's PveConfig.id.
        var mapmodule = (PveGameMapModule)mMap;
        AppMain.Get<StateManager>().ChangeState<PveRestState>(mapmodule.PveConfig.id);
    }

    protected void ResetBtn()
    {
        if (false == module.IsNormal)
        {
            return;
        }
        if (mPlayer != null)
        {
            mPlayer.PlayerCtl.RolloverRest();
        }
    }

    public override void Rest()
    {
        if (mPlayer != null)
        {
            // Clears the flag InitMsgUI set, then drops the player so the input handlers return
            // early.
            mPlayer.PlayerMsgUpdt.mUIInit = false;
        }

        mPlayer = null;
    }
}
