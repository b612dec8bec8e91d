/*
 * Builds a lookup of display configs by showkey at Init, then turns Add requests into display
 * windows kept in one DisplayGroup per showkey. Add creates a window only for the Achievement type
 * and attaches it to its group. It shows the window at once when UIManager reports that key as
 * shown. Otherwise Show(key) later shows the whole group, and ClearGroup disposes and empties it.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using ScriptProject.DisplaySystem;
using ScriptProject.Player;

public class DisPlayManager : BaseManager
{
    Dictionary<string, DisplayConfig.ConfigData> disPlayTypeDic = new Dictionary<string, DisplayConfig.ConfigData>();
    Dictionary<string, DisplayGroup> groupList = new Dictionary<string, DisplayGroup>(); 

    public DisPlayManager()
    {
    }

    public override bool Init()
    {
        if (!base.Init()) return false;

        DisplayConfig cfg = AppMain.Get<ConfigManager>().Get<DisplayConfig>();
        List<DisplayConfig.ConfigData> lstCfg = cfg.Values;
        int count = lstCfg.Count;
        for (int i = 0; i < count; i++)
        {
            DisplayConfig.ConfigData dt = lstCfg[i];
            // Dictionary.Add throws on a duplicate showkey, so each config row needs a distinct
            // key.
            disPlayTypeDic.Add(dt.showkey,dt );
        }
        return true;
    }

    public void Add(DisplayWindowType _type, string _showKey, object _value = null, float _Delay = -1.0f)
    {
         // An unknown key gives a null config, which DisplayBase accepts; the delay then falls
         // back to -1 unless one is passed.
         DisplayConfig.ConfigData cfg = disPlayTypeDic.ContainsKey(_showKey) ?disPlayTypeDic[_showKey] : null;

        DisplayBase window = null;
        switch (_type)
        {
            case DisplayWindowType.None:
                break;
            case DisplayWindowType.Achievement:
                // _value must hold a boxed int for the cast; null becomes id -1.
                window = new DisplayAchievement(_value == null ? -1 : (int) _value, cfg, _Delay);
                break;
            case DisplayWindowType.Quest:
                break;
            case DisplayWindowType.GotCar:
                break;
            case DisplayWindowType.NewLevel:
                break;
            default:
                break;
        }

        // Types without a window class add nothing.
        if (window == null) return;

        if (!groupList.ContainsKey(_showKey)) groupList.Add(_showKey, new DisplayGroup(_showKey));

        groupList[_showKey].Add(window);

        if (AppMain.Get<UIManager>().IsShow(_showKey)) window.Show();
    }

    public void Show(string _groupKey)
    {
        if (!groupList.ContainsKey(_groupKey)) return;

        groupList[_groupKey].ShowAll();
    }

    public void ClearGroup(string _groupKey)
    {
        if (!groupList.ContainsKey(_groupKey)) return;
        groupList[_groupKey].Clear();
    }
}
