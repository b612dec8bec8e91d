/*
 * Garage screen that steps through the car ids of CarInfoConfig in key order, showing each one's
 * talents through a CarTalentUI. nowIndex is the browsed position: OnEnable starts it at the
 * equipped car, the arrow buttons move it without wrapping, and BtnUseThisCar equips the car at
 * that position and saves player data. Unlocking handles only star-exchange cars, by opening a
 * popup whose goto leads to the career screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScriptProject.Car;
using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.Talent;


public class UIGarage : UIBase
{
    private int nowCarId = -1;

    private Text starsNumber;
    protected int nowIndex;
    protected List<int> carList;
    protected CarInfoConfig carInfoCfg;

    protected CarTalentUI talentUI;

    public UIGarage(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
    {
        
    }

    protected void Awake()
    {
        talentUI = new CarTalentUI();
        carInfoCfg = AppMain.Get<ConfigManager>().Get<CarInfoConfig>();
        carList = carInfoCfg.Keys;
        starsNumber = transform.Find("staricon/starnum").GetComponent<Text>();
        talentUI.carshow = transform.Find("carshow");
        talentUI.caestatus = transform.Find("caestatus");
        talentUI.SetCarPoint(talentUI.carshow.Find("carpoint"));
        talentUI.carname =  talentUI.carshow.Find("carname").GetComponent<Text>();
        talentUI.talentview = talentUI.carshow.Find("talentview/Viewport/Content");
        talentUI.talenttemp = talentUI.talentview.Find("Temp");
        talentUI.talenttemp.SetParent(talentUI.talentview.parent,true);
        talentUI.talenttemp.gameObject.SetActive(false);
        talentUI.talentBarName = "bar/bar";
        talentUI.talentIcon = "icon";
        talentUI.talentName = "name";
    }

    protected void OnEnable()
    {
        
        starsNumber.text = PlayerData.Pve.AllStarsCount.ToString();
        ShowCar(PlayerData.Player.Carid);
    }

    public void ShowCar(int _carid)
    {
        nowCarId = _carid;
        // FindIndex calls FindCarIndex, which compares against nowCarId, so that field must be set
        // first. An id not in the list gives -1 and leaves the display unchanged.
        nowIndex = carList.FindIndex(FindCarIndex);
        if (nowIndex != -1)
        {
            talentUI.ShowCarTalent(carList[nowIndex]);
        }      
    }
    protected bool FindCarIndex(int _id)
    {
        return _id == nowCarId;
    }
    protected void BtnLeft()
    {
        // Clamping stops at the ends, e.g. at index 0 the result stays 0 and nothing redraws.
        var result = Mathf.Clamp(nowIndex - 1, 0, carList.Count - 1);
        if (nowIndex != result)
        {
            nowIndex = result;
            if (nowIndex != -1)
            {
                talentUI.ShowCarTalent(carList[nowIndex]);
            }
        }
    }

    protected void BtnRight()
    {
        var result = Mathf.Clamp(nowIndex + 1, 0, carList.Count - 1);
        if (nowIndex != result)
        {
            nowIndex = result;
            if (nowIndex != -1)
            {
                talentUI.ShowCarTalent(carList[nowIndex]);
            }
        }  
    }

    protected void BtnUseThisCar()
    {
        // Equips the browsed car rather than the one already stored in PlayerData.
        PlayerData.Player.SetUsedCar(carList[nowIndex]);
        talentUI.ResetState();
        PlayerData.Save();
    }
    protected void BtnUnlockTheCar()
    {
        // Looks up the car the talent UI is currently showing; exchange types other than kUseStars
        // do nothing.
        var carcfg = AppMain.Get<ConfigManager>().Get<CarInfoConfig>()[talentUI.nowCarId];
        var exchangetype = (ExchangeType)carcfg.exchangetype;

        switch (exchangetype)
        {
            case ExchangeType.kUseStars:
                UIUnlockpop ui = (UIUnlockpop)ShowOther("uiunlockpop.prefab");
                ui.sender = null;
                ui.GotoDelegate = PopGoto;

                break;
			default:
				break;

        }

    }

    /// <summary>
    /// Popup callback that opens the career screen at group 1 and hides the garage; the sender is
    /// unused.
    /// </summary>
    protected void PopGoto(object _sender)
    {
        UICareer ui = (UICareer)ShowOther("uicareer.prefab");
        ui.ShowSecondGroup(1);
        SetActive(false, false);
    }

    protected void BackToEntranceBtn()
    {
        ShowOther("uientrance.prefab");
        SetActive(false, false);
    }

    public override void Dispose()
    {
        talentUI.Dispose();
        base.Dispose();
    }
}
