/*
 * Main menu. Awake syncs the audio toggle and PlayAudioManager volume with the saved setting and
 * loads a sprite array, while the buttons open the match, entrance or jigsaw panels.
 */
using LitEngine;
using LitEngine.ScriptInterface;
using ScriptProject.Player;
using UnityEngine;
using UnityEngine.UI;

public class UIMain : UIBase
{
    protected const string spritesname = "ui_sprite_0420_2.prefab";
    protected SpriteArray sprites;

    protected Toggle mAudiooff;

    public UIMain(UIInterface _parent) : base(_parent)
    {
    }

    protected void Awake()
    {
        mAudiooff = transform.Find("audiooff").GetComponent<Toggle>();

        // The toggle shows the saved Audioon value; volume is 1 when it is on and 0 when it is
        // off.
        mAudiooff.isOn = PlayerData.Config.Audioon;
        if (!PlayerData.Config.Audioon)
        {
            PlayAudioManager.Volume = 0;
        }
        else
        {
            PlayAudioManager.Volume = 1;
        }
        sprites = ((GameObject)LoadAsset(spritesname)).GetComponent<SpriteArray>();
    }

    protected void OnEnable()
    {
        RefData();
    }

    protected void RefData()
    {
    }

    protected void MatchBtn()
    {
        ShowOther("uimatch.prefab");
        SetActive(false, false);
    }

    protected void PveBtn()
    {
        ShowOther("uientrance.prefab");
        SetActive(false, false);
    }

    protected void audiobtn()
    {
        if (!mAudiooff.isOn)
        {
            PlayAudioManager.Volume = 0;
        }
        else
        {
            PlayAudioManager.Volume = 1;
        }
        // Toggle on means sound on; the choice is written to PlayerData.Config and saved at once.
        PlayerData.Config.Audioon = mAudiooff.isOn;
        PlayerData.Save();
    }

    public void JigsawBtn()
    {
        // Unlike the other menu buttons, this one leaves the main menu active while the popup
        // opens.
        ShowOther("uijigsawpopup.prefab");
    }
}
