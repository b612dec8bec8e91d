/*
 * Entry screen that shows the total pve star count and the equipped car's talents through a
 * CarTalentUI, refreshing both each time it is enabled. Its buttons open the garage, the career
 * screen at group 1 or the main screen, then hide this one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.Talent;

public class UIEntrance : UIBase 
{

    private Text starsNumber;

    protected CarTalentUI talentUI;
    protected Transform nowCar;


    protected int nowCarId = -1;
    protected int lastCarId = -1;


    public UIEntrance(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
	{
    }

    protected void Awake()
    {

        talentUI = new CarTalentUI();
        talentUI.carshow = transform.Find("garageentrance");
        talentUI.SetCarPoint(talentUI.carshow.Find("carpoint"));
        talentUI.talentview = talentUI.carshow.Find("talentview/Viewport/Content");
        talentUI.talenttemp = talentUI.talentview.Find("talenttemp");
        // Moves the talent template out of the content list to the list's parent, keeping its
        // world position, and hides it.
        talentUI.talenttemp.SetParent(talentUI.talentview.parent, true);
        talentUI.talenttemp.gameObject.SetActive(false);
        talentUI.talentBarName = "speedbar/bar";
        talentUI.talentIcon = "icon";
        starsNumber = transform.Find("staricon/starnum").GetComponent<Text>();
    }

    protected void OnEnable()
    {

        starsNumber.text = PlayerData.Pve.AllStarsCount.ToString();
        // Reads PlayerData on every enable, so a car changed elsewhere shows on return.
        talentUI.ShowCarTalent(PlayerData.Player.Carid);
    }
    protected void BtnGarage()
    {
        ShowOther("uigarage.prefab");
        SetActive(false, false);
    }

    protected void BtnStage()
    {

        UICareer ui = (UICareer)ShowOther("uicareer.prefab");
        ui.ShowSecondGroup(1);
        SetActive(false, false);
    }

    protected void BackToMainBtn()
    {
        ShowOther("uimain.prefab");
        SetActive(false, false);
    }

    /// <summary>
    /// Releases the talent display before the base class disposes.
    /// </summary>
    public override void Dispose()
    {
        talentUI.Dispose();
        base.Dispose();
    }
}
