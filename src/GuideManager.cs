/*
 * Maps each guide key to its guide list at Init. ShowGuide checks every guide under a key against
 * its show limit and against a player-progress condition read from PlayerData. A passing guide of
 * a single type is shown in the uiguide.prefab window, while the effect type is built directly
 * with GuideView.GetView.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using ScriptProject.Guide;
using ScriptProject.Player;

public class GuideManager : BaseManager
{
    Dictionary<string, GuideKeyDataObject> uiGuideDic = new Dictionary<string, GuideKeyDataObject>();

    public GuideManager()
    {
    }

    public override bool Init()
    {
        if (!base.Init()) return false;

        GuideKeyConfig cfg = AppMain.Get<ConfigManager>().Get<GuideKeyConfig>();
        List<GuideKeyConfig.ConfigData> lstCfg = cfg.Values;
        int count = lstCfg.Count;
        for (int i = 0; i < count; i++)
        {
            uiGuideDic.Add(lstCfg[i].keyname, new GuideKeyDataObject(lstCfg[i]));
        }
        return true;
    }
    
    public bool ShowGuide(string keyName,System.Action newEndCall = null)
    {
        if (!uiGuideDic.ContainsKey(keyName)) return false;
        
        GuideKeyDataObject keyData = uiGuideDic[keyName];

        bool shown = false;

        int count = keyData.guideList.Count;
        for (int i = 0; i < count; i++)
        {
            // Every guide is checked, not just the first; the result is true if any single-window
            // guide reported being shown.
            if (CalculationOfGuide(keyData.guideList[i], -1, newEndCall))
            {
                shown = true;
            }
        }
            
        return shown;
    }

    protected static bool CalculationOfGuide( GuidDataObject _data, int tarValue, System.Action newEndCall = null)
    {
        if (_data == null) return false;

        int finishedCount = PlayerData.Guide.GetFinishCount(_data.config.id);
        
        // ShowGuide always passes -1, so the value is read from player data according to the
        // guide's value type.
        int val = tarValue == -1 ? GetValue((GuidValueType)_data.config.guidevaluetype, _data.config.value) : tarValue;
        
        if (!Calculation(_data.config, finishedCount, val)) return false;

        if (GuideView.IsSingle((GuideType)_data.config.guidetype))
        {
            UIGuide uig = (UIGuide) AppMain.Get<UIManager>().Show("uiguide.prefab", false);
            return uig.ShowGuide(_data, newEndCall);
        }
        else
        {
            // Only the effect type reaches here, and its Show never touches the null UIGuide or
            // end callback; this path returns false even though the effect was attached.
            GuideView.GetView(null, _data.config, null).Show();
        }
            
            
        return false;
    }

    static int GetValue(GuidValueType _vtype, int _value)
    {
        int result = 0;
        switch (_vtype)
        {
            case GuidValueType.pvelevel:
                SecondLevel level = PlayerData.Pve.GetSecondLevel(_value);
                // For pvelevel the result equals the level id only once that level has been
                // finished, else 0; e.g. value 12 with level 12 finished gives 12, which matches a
                // config value of 12.
                if (level != null && level.FinishedCount > 0)
                    result = _value;
                break;
            case GuidValueType.pvplevel:
                result = PlayerData.Pvp.Level;
                break;
            case GuidValueType.pvprank:
                result = PlayerData.Pvp.Rank;
                break;
            default:
                break;
        }
        return result;
    }

    static bool Calculation(GuideConfig.ConfigData _gData, int _finishedCount, int _targetValue = 0)
    {
        // showcount -1 means unlimited and value -1 matches any target; e.g. showcount 1 with one
        // finish stops the guide.
        if (_gData.showcount != -1 && _finishedCount >= _gData.showcount) return false;
        if (_gData.value == -1) return true;
        return _targetValue == _gData.value;
    }

}
