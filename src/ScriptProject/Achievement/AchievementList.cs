/*
 * Holds the achievements of one type, split into done and undone lists, with each item filed by
 * its saved state when added.
 */
using System.Collections.Generic;

namespace ScriptProject.Achievement
{
    public class AchievementList {
        public AchievementList(AchievementType _type)
        {
            ListType = _type;
            doneList = new List<AchievementObject>();
            undoneList = new List<AchievementObject>();
        }

        public AchievementType ListType { get; private set; }
        public List<AchievementObject> doneList { get; private set; }
        public List<AchievementObject> undoneList { get; private set; }

        public void Add(AchievementObject _obj)
        {
            // Already-completed items from saved progress go straight to doneList and are never
            // recalculated.
            if (_obj.IsDone)
                doneList.Add(_obj);
            else undoneList.Add(_obj);
            // Owner must be set before the item completes, because completion calls
            // Owner.DoneAchievement to move it.
            _obj.Owner = this;
        }

       public  void CalculationAchievement(object _object = null)
        {
            // Walks a copy: a completing item removes itself, and the parents it completes, from
            // undoneList through DoneAchievement during this loop.
            List<AchievementObject> list = new List<AchievementObject>(undoneList);
            for (int i = list.Count-1; i >=0; i--)
            {
                list[i].CalculationAchievement(_object);
            }
        }

        public void DoneAchievement(AchievementObject _obj)
        {
            // An item not in undoneList is still appended to doneList.
            undoneList.Remove(_obj);
            doneList.Add(_obj);
        }
    }
}
