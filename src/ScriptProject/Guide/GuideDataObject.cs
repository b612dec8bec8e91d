/*
 * Holds guide data grouped by key. Each GuideKeyDataObject builds its guideList from the key
 * config's guide ids, and each GuidDataObject pairs one guide config with that parent. Guides with
 * a missing config or a used-up show count are left out at construction. CalculationIsDone removes
 * an entry from its parent once the count is reached.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 单个ID 的引导信息
    /// </summary>
    public class GuidDataObject
    {
        public readonly GuideConfig.ConfigData config;
        public readonly GuideKeyDataObject parent;

        public GuidDataObject(GuideConfig.ConfigData _cfg,GuideKeyDataObject _parent)
        {
            this.config = _cfg;
            this.parent = _parent;
        }

        public void CalculationIsDone()
        {
            int finishedCount = PlayerData.Guide.GetFinishCount(config.id);
            // showcount -1 means no limit; e.g. showcount 2 with 2 finishes removes the entry,
            // while 1 finish keeps it.
            if (config.showcount == -1 || finishedCount < config.showcount) return;

            parent.guideList.Remove(this);
        }

    }

    /// <summary>
    /// KeyID 下的所有引导ID的信息
    /// </summary>
    public class GuideKeyDataObject
    {
        public readonly GuideKeyConfig.ConfigData configData;
        public readonly List<GuidDataObject> guideList;
        
        public GuideKeyDataObject(GuideKeyConfig.ConfigData _data)
        {
            this.configData = _data;
            GuideConfig cfg = AppMain.Get<ConfigManager>().Get<GuideConfig>();
            int guideCount = configData.guideids.Length;
            guideList = new List<GuidDataObject>();
            for (int i = 0; i < guideCount; i++)
            {
                int guideId = configData.guideids[i];
                GuideConfig.ConfigData guideData = cfg[guideId];
                // Ids missing from GuideConfig are skipped.
                if (guideData == null) continue;
                    
                int finishedCount = PlayerData.Guide.GetFinishCount(guideId);
                if (guideData.showcount != -1 && finishedCount >= guideData.showcount) continue;
                    
                guideList.Add(new GuidDataObject(guideData,this));
            }
            
        }
    }
    
}
