/*
 * Popup showing a message with go-to and close buttons. Each button hides the popup, then calls
 * its callback once with sender before clearing it.
 */
using LitEngine.ScriptInterface;
using ScriptProject.Player;
using UnityEngine.UI;
using System;

public class UIUnlockpop : UIBase
{
    public string _MessageStr;
    public object sender;
    public Action<object> GotoDelegate;
    public Action<object> CloseDelegate;
    private Text descriptiontext;

    public UIUnlockpop(UIInterface _parent) : base(_parent)
    {
    }

    /// <summary>
    /// Setting this writes the label, so Awake must have found descriptiontext first.
    /// </summary>
    public string MessageStr
    {
        get
        {
            return _MessageStr;
        }
        set
        {
            _MessageStr = value;
            descriptiontext.text = _MessageStr;
        }
    }

    protected void Awake()
    {
        descriptiontext = transform.Find("descriptiontext").GetComponent<Text>();
    }

    protected void BtnGoto()
    {
        SetActive(false, false);
        if (null != GotoDelegate)
        {
            GotoDelegate(sender);
        }
        // Cleared after the call, so a callback runs only once per assignment.
        GotoDelegate = null;
    }

    protected void BtnClosePop()
    {
        SetActive(false, false);
        if (null != CloseDelegate)
        {
            CloseDelegate(sender);
        }
        CloseDelegate = null;
    }
}
