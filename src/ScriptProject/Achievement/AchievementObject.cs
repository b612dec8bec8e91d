/*
 * One achievement with its config row and lazily loaded saved progress. It completes when its own
 * condition holds, a QuestValue compared against the configured value, and every child achievement
 * is done. The self and children flags are saved once met and not evaluated again. Completion
 * moves the item into its Owner's done list and asks every achievement that relies on it to
 * recalculate, which can complete a chain upwards.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.Quest;

namespace ScriptProject.Achievement
{
    public class AchievementObject
    {
        public AchievementList Owner;
        /// <summary>
        /// Achievements that list this one as a child; the manager fills both lists when linking
        /// config rows.
        /// </summary>
        private List<AchievementObject> relyList;
        private List<AchievementObject> childen;
        private AchievementData _data;

        public AchievementObject(int _id)
        {
            Init(AppMain.Get<ConfigManager>().Get<AchievementConfig>()[_id]);
        }

        public AchievementObject(AchievementConfig.ConfigData _cfg)
        {
            Init(_cfg);
        }

        public int Id { get; private set; }
        public AchievementConfig.ConfigData Config { get; private set; }

        public bool IsDone
        {
            get
            {
                return data.isDone;
            }
        }

        private AchievementData data
        {
            get
            {
                if (_data == null)
                    _data = PlayerData.Achievement.GetOrCreat(Id);
                return _data;
            }
        }

        private void Init(AchievementConfig.ConfigData _cfg)
        {
            Config = _cfg;
            Id = Config.id;
        }

        public void AddRely(AchievementObject _rely)
        {
            if (relyList == null)
                relyList = new List<AchievementObject>();
            if (!relyList.Contains(_rely))
                relyList.Add(_rely);
        }

        public void AddChild(AchievementObject _child)
        {
            if (childen == null)
                childen = new List<AchievementObject>();
            if (!childen.Contains(_child))
                childen.Add(_child);
        }

        public bool CalculationAchievement(object _value)
        {
            if (data.isDone) return true;

            bool selfDone = data.isSelfDone;
            bool childrenDone = data.isChildrenDone;
            if (!selfDone)
                selfDone = QuestValue.Compared((ComparedType)Config.comparedtype, Config.value, QuestValue.GetValue(Config.tag, Config.auxiliaryvalues));
            // Children are not checked until the own condition holds.
            if (!selfDone) return false;

            if (!childrenDone)
                childrenDone = CalculationChild();

            // Saving only on change avoids writing progress each time nothing moved.
            if (selfDone != data.isSelfDone || childrenDone != data.isChildrenDone)
            {
                data.isSelfDone = selfDone;
                data.isChildrenDone = childrenDone;
                data.UpdateDate();
            }

            // Completion is judged by the saved data after the flags are stored.
            if (!data.isDone) return false;

            NewAchievementFinished();
            SendToRely(_value);
            return true;
        }

        private void NewAchievementFinished()
        {
            Owner.DoneAchievement(this);
            DLog.Log("完成成就 id =" + Id);
        }

        private void SendToRely(object _value)
        {
            if (relyList == null) return;
            int count = relyList.Count;
            for (int i = 0; i < count; i++)
            {
                relyList[i].CalculationAchievement(_value);
            }
        }

        private bool CalculationChild()
        {
            // No children means the prerequisite part is met.
            if (childen == null) return true;
            int count = childen.Count;
            for (int i = 0; i < count; i++)
            {
                if (!childen[i].IsDone)
                    return false;
            }
            return true;
        }
    }
}
