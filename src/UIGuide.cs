/*
 * Hosts tutorial guides made of chained GuideView steps. ShowGuide builds the chain from the
 * config's nextguide links, shows the first view and queues the rest. Each view reports back
 * through GuideFinished, which shows the next queued view or, at the end, records the guide as
 * finished in player data, saves, runs the optional end callback and hides the screen. IsShowGuide
 * rejects a second ShowGuide until CloseGuide clears it, which HideSelf does.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

//为引导系统使用的view
public class UIGuide : UIBase
{
    public UnityEngine.GameObject spcontent;
    public UnityEngine.GameObject mask;
    public UnityEngine.GameObject sceneclick;
    public UnityEngine.GameObject scrolltemp;
    public UnityEngine.GameObject layerpoint;
    public UnityEngine.GameObject sprites;
    public UnityEngine.GameObject ptemp;

    public UUICenterOnChild centerOnChild;
    public UnityEngine.UI.ScrollRect scrollRect;

    private ScriptProject.Config.GuideConfig guideCfg;

    private ScriptProject.Guide.GuideView currentGuide;
    private System.Action endCall;
    private List<ScriptProject.Guide.GuideView> guideQueue = new List<ScriptProject.Guide.GuideView>();

    private ScriptProject.Guide.GuidDataObject showGuideData;

    public Image maskImage { get; private set; }
    /// <summary>
    /// Captured in Awake so ReSetMaskColor can restore the mask after SetMaskColor.
    /// </summary>
    public Color maskSelfColor { get; private set; }

    public bool IsShowGuide { get; private set; }


    public UIGuide(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
    {
    }

    protected void Awake()
    {
        guideCfg = AppMain.Get<ConfigManager>().Get<ScriptProject.Config.GuideConfig>();

        CloseAllLayer();
        centerOnChild = sprites.transform.Find("scroll").Find("Scroll View").GetComponent<UUICenterOnChild>();
        scrollRect = sprites.transform.Find("scroll").Find("Scroll View").GetComponent<UnityEngine.UI.ScrollRect>();
        maskImage = mask.GetComponent<Image>();
        maskSelfColor = maskImage.color;
    }

    public override void Dispose()
    {
        endCall = null;
        if (currentGuide != null)
            currentGuide.Dispose();
        currentGuide = null;
        var queueCount = guideQueue.Count;
        if (queueCount > 0)
        {
            // Walks from the end so each RemoveAt takes the last entry and no remaining index
            // shifts.
            for (var i = queueCount - 1; i >= 0; --i)
            {
                guideQueue[i].Dispose();
                guideQueue.RemoveAt(i);
            }
        }

        base.Dispose();
    }

    public void SetMaskColor(Color _color)
    {
        maskImage.color = _color;
    }

    public void ReSetMaskColor()
    {
        maskImage.color = maskSelfColor;
    }

    protected void CloseAllLayer()
    {
        sprites.SetActive(false);
        sceneclick.SetActive(false);
        mask.SetActive(false);
    }

    protected void GuideFinished()
    {
        // The finished view is disposed before the next one is taken from the queue front.
        // CloseAllLayer hides the sprites, scene click and mask layers, so each view starts with
        // those layers hidden.
        currentGuide.Dispose();
        if (guideQueue.Count > 0)
        {
            CloseAllLayer();
            currentGuide = guideQueue[0];
            guideQueue.RemoveAt(0);
            currentGuide.Show();

        }
        else
        {
            // Last step of the chain; this relies on showGuideData still being set from ShowGuide.
            ScriptProject.Player.PlayerData.Guide.Finished(showGuideData.config.id);
            ScriptProject.Player.PlayerData.Save();
            showGuideData.CalculationIsDone();
            showGuideData = null;
            currentGuide = null;
            if (endCall!=null)
            {
                endCall();
            }          
            SetActive(false,false);
        }
    }

    public bool ShowGuide(ScriptProject.Guide.GuidDataObject gData, Action newEndCall = null)
    {
        if (IsShowGuide) return false;
        endCall = newEndCall;
        CloseAllLayer();
        showGuideData = gData;
        ScriptProject.Config.GuideConfig.ConfigData cfg = gData.config;
        currentGuide = ScriptProject.Guide.GuideView.GetView(this, cfg, GuideFinished);
        // Follows nextguide until -1, e.g. config 5 linking to 6, whose link is -1, gives current
        // view 5 and a queue holding 6.
        while (cfg.nextguide != -1)
        {
            cfg = guideCfg[cfg.nextguide];
            ScriptProject.Guide.GuideView view = ScriptProject.Guide.GuideView.GetView(this, cfg, GuideFinished);
            guideQueue.Add(view);
        }
        currentGuide.Show();
        IsShowGuide = true;
        return true;
    }

    public void CloseGuide()
    {
        IsShowGuide = false;
    }


    protected override void ShowSelf()
    {
        Parent.SetActive(true);
    }

    protected override void HideSelf(bool _autorelease = false)
    {
        // Clears IsShowGuide so the next ShowGuide is accepted.
        CloseGuide();
        mOnhiderelease = _autorelease;
        Parent.SetActive(false);

    }

    /// <summary>
    /// Forwards scene clicks to the active view; between guides the click does nothing.
    /// </summary>
    private void SceneClick()
    {
        if(currentGuide!=null)
            currentGuide.SceneClick();


    }


}
