/*
 * Builds the achievement graph at startup and routes recalculation requests to per-type lists.
 * Init first creates one AchievementList per type. It then wraps every AchievementConfig row in an
 * AchievementObject, filed both by id and under the list matching its whentype. Only after that
 * does it link each row to the child ids it names, so a child may appear anywhere in the config.
 * Recalculation runs for one type or for all lists.
 */
using System.Collections.Generic;
using ScriptProject.Achievement;
using ScriptProject.Config;

public class AchievementManager : BaseManager {
    private Dictionary<int, AchievementObject> achievementDic = new Dictionary<int, AchievementObject>();
    private Dictionary<AchievementType, AchievementList> listDic = new Dictionary<AchievementType,AchievementList>();
    public override bool Init()
    {
        if (!base.Init()) return false;

        // Every list must exist before SetObject runs, because SetObject indexes listDic by the
        // row's whentype and a type without a list throws KeyNotFoundException.
        AddList(AchievementType.Level);
        AddList(AchievementType.Quest);
        AddList(AchievementType.Car);
        AddList(AchievementType.Diamond);
        AddList(AchievementType.Gold);
        AddList(AchievementType.none );

        AchievementConfig cfg =AppMain.Get<ConfigManager>().Get<AchievementConfig>();
        List<AchievementConfig.ConfigData> dataList = cfg.Values; 
        int count = dataList.Count;

        for (int i = 0; i < count; i++)
        {
            SetObject(new AchievementObject(dataList[i]));
        }

        for (int i = 0; i < count; i++)
        {
            AchievementConfig.ConfigData cfgData = dataList[i];
            AchievementObject obj = achievementDic[cfgData.id];
            int childCount = cfgData.childen.Length;
            for (int j = 0; j < childCount; j++)
            {
                int cid = cfgData.childen[j];
                if (!achievementDic.ContainsKey(cid))
                {
                    DLog.LogError("未知的成就id,无法进行关联.id = "+cid);
                    continue;
                }
                // The child gets the parent as a rely, so its completion triggers the parent's
                // recalculation; the parent records the child as a prerequisite.
                AchievementObject  relyObj = achievementDic[cid];
                relyObj.AddRely(obj);
                obj.AddChild(relyObj);
            }
        }

        return true;
        
        
    }

    public AchievementObject this[int _key]
    {
        get{
            return achievementDic[_key];
        }
    }

    protected void AddList(AchievementType _type)
    {
        listDic.Add(_type, new AchievementList(_type));
    }

    protected void SetObject(AchievementObject _obj)
    {
        // A duplicate config id makes Dictionary.Add throw.
        achievementDic.Add(_obj.Id, _obj);
        listDic[(AchievementType)_obj.Config.whentype].Add(_obj);
    }

    public void CalculationByType(AchievementType _type, object _object = null)
    {
        listDic[_type].CalculationAchievement(_object);
    }

    public void CalculationAll(object _object = null)
    {
        List<AchievementList> list = new List<AchievementList>(listDic.Values);
        int count = list.Count;
        for (int i = 0; i < count ; i++)
        {
            list[i].CalculationAchievement( _object);
        }
        
    }

}
