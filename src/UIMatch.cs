/*
 * Match lobby. Each enable hides the rank popup and shows the player's PVP Xp. The rank button and
 * close toggle the popup, back returns to uimain, and the match button switches to
 * FindPlatyerState immediately.
 */
using LitEngine;
using LitEngine.ScriptInterface;
using ScriptProject.Player;
using ScriptProject.State;
using UnityEngine;
using UnityEngine.UI;

public class UIMatch : UIBase
{
    private Transform PopUp;
    private Text Xp;

    public UIMatch(UIInterface _parent) : base(_parent)
    {
    }

    protected void Awake()
    {
        PopUp = transform.Find("popup");
        Xp = transform.Find("bturank/score").GetComponent<Text>();
    }

    protected void OnEnable()
    {
        PopUp.gameObject.SetActive(false);
        // Refreshed on every enable, so Xp gained since the last visit is shown.
        Xp.text = PlayerData.Pvp.Xp.ToString ();
    }

    protected void BackBtn()
    {
        ShowOther("uimain.prefab");
        SetActive(false, false);
    }

    protected void RankBtn()
    {
        PopUp.gameObject.SetActive(true);
    }

    protected void PopClose()
    {
        PopUp.gameObject.SetActive(false);
    }

    protected void MatchBtn()
    {
        AppMain.Get<StateManager>().ChangeStateImmediately<FindPlatyerState>();
    }
}
