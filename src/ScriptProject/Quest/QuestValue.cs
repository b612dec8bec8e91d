/*
 * Reads the player's current progress for a quest condition and compares it with a target.
 * GetValue maps a condition id to a counter from the player's info, PVE progress or cars, using
 * GetAuxiliaryValue to pick a level or car id from the quest's extra values when the condition
 * concerns a single one. Compared then tests that value against the target with the chosen
 * operator.
 */
using ScriptProject.Player;


namespace ScriptProject.Quest
{
	public class QuestValue
	{
		public static int GetAuxiliaryValue(int[] _values,AuxiliaryType _type)
		{
			// The enum's numeric value is the index: with values {7, 3}, a type whose value is 1
			// gives 3 and one whose value is 2 gives -1.
			int index = (int)_type;
			// A missing or too short array yields -1 instead of throwing.
			if (_values == null || index >= _values.Length)
				return -1;
			return _values[index];
		}

		public static int GetValue(int _condition,int[] _values)
		{
			// Conditions not listed here, as well as ItemCount and questSingle, report 0.
			int nowValue = 0;
			switch ((QuestCondition)_condition)
			{
				case QuestCondition.levelFinishedCount:
					nowValue = PlayerData.Info.FinishedCount;
					break;
				case QuestCondition.levelFailureCount:
					nowValue = PlayerData.Info.FailureCount;
					break;
				case QuestCondition.levelUseTime:
					// Single-level conditions look the level up by the auxiliary id; when it isn't
					// found the time condition reports 99999, so a lower-than test against a
					// normal target fails, and the other level conditions report 0.
					var leveldata = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					// The int cast truncates, so a time of 45.9 counts as 45.
					nowValue = leveldata != null ? (int)leveldata.UseTime : 99999;
					break;
				case QuestCondition.levelStar:
					var leveldata2 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = leveldata2 != null ? leveldata2.Stars : 0;
					break;
				case QuestCondition.levelSingleFinishedCount:
					var singledata = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata != null ? singledata.FinishedCount : 0;
					break;
				case QuestCondition.levelSingleFailureCount:
					var singledata2 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata2 != null ? singledata2.FailureCount : 0;
					break;
				case QuestCondition.levelSingleMaxSpeed:
					var singledata3 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata3 != null ? (int)singledata3.MaxSpeed : 0;
					break;
				case QuestCondition.levelSingleRankCount_1:
					var singledata4 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata4 != null ? singledata4.Ranking_1 : 0;
					break;
				case QuestCondition.levelSingleRankCount_2:
					var singledata5 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata5 != null ? singledata5.Ranking_2 : 0;
					break;
				case QuestCondition.levelSingleRankCount_3:
					var singledata6 = Player.PlayerData.Pve.GetSecondLevel(GetAuxiliaryValue(_values, AuxiliaryType.SecondLevelId));
					nowValue = singledata6 != null ? singledata6.Ranking_3 : 0;
					break;
				case QuestCondition.N2OCount_1:
					nowValue = PlayerData.Info.N2OCount_1;
					break;
				case QuestCondition.N2OCount_2:
					nowValue = PlayerData.Info.N2OCount_2;
					break;
				case QuestCondition.N2OCount_3:
					nowValue = PlayerData.Info.N2OCount_3;
					break;
				case QuestCondition.N2OCountAll:
					nowValue = PlayerData.Info.N2OCountAll;
					break;
				case QuestCondition.GotItemCount:
					nowValue = PlayerData.Info.GotItemCount;
					break;
				case QuestCondition.ItemCount:
					nowValue = 0;
					break;
				case QuestCondition.goldadd:
					nowValue = PlayerData.Info.GotGoldCount;
					break;
				case QuestCondition.goldremove:
					nowValue = PlayerData.Info.UsedGoldCount;
					break;
				case QuestCondition.diamondadd:
					nowValue = PlayerData.Info.GotDiamondCount;
					break;
				case QuestCondition.diamondremove:
					nowValue = PlayerData.Info.UsedDiamondCount;
					break;
				case QuestCondition.questGameEndCount:
					nowValue = PlayerData.Info.QuestGameEndCount;
					break;
				case QuestCondition.questCount:
					nowValue = PlayerData.Info.QuestCount;
					break;
				case QuestCondition.questSingle:
					nowValue = 0;
					break;
				case QuestCondition.gotcarCount:
					nowValue = PlayerData.CarsData.Count;
					break;
				case QuestCondition.gotcarsingle:
					// Yields 1 if the car with the auxiliary id is owned, otherwise 0.
					nowValue = PlayerData.CarsData.ContainsKey(GetAuxiliaryValue(_values, AuxiliaryType.CarId)) ? 1 : 0;
					break;
				case QuestCondition.FinishedLevelCount:
					nowValue = PlayerData.Pve.FinishedLevelCount;
					break;
				case QuestCondition.StarsLevelCount_1:
					nowValue = PlayerData.Pve.StarsLevelCount_1;
					break;
				case QuestCondition.StarsLevelCount_2:
					nowValue = PlayerData.Pve.StarsLevelCount_2;
					break;
				case QuestCondition.StarsLevelCount_3:
					nowValue = PlayerData.Pve.StarsLevelCount_3;
					break;
				case QuestCondition.AllStarsCount:
					nowValue = PlayerData.Pve.AllStarsCount;
					break;
				case QuestCondition.PlayLevelCount:
					// Played levels are finished plus failed ones, so 12 wins and 3 failures count
					// as 15.
					nowValue = PlayerData.Info.FinishedCount + PlayerData.Info.FailureCount;
					break;
				case QuestCondition.Ranking_1:
					nowValue = PlayerData.Info.Ranking_1;
					break;	
				case QuestCondition.Ranking_2:
					nowValue = PlayerData.Info.Ranking_2;
					break;
				case QuestCondition.Ranking_3:
					nowValue = PlayerData.Info.Ranking_3;
					break;
				case QuestCondition.Ranking3Count:
					// Sum of the three placement counters.
					nowValue = PlayerData.Info.Ranking_1 + PlayerData.Info.Ranking_2 + PlayerData.Info.Ranking_3;
					break;
				case QuestCondition.FirstLevelUnlockCount:
					nowValue = PlayerData.Pve.FirstLevelUnlockCount;
					break;
				case QuestCondition.SingleFirstLevelStarCount:
					// Uses the FirstLevelId auxiliary value, and a missing level reports 0.
					var fdata = PlayerData.Pve.GetFirstLevel(GetAuxiliaryValue(_values, AuxiliaryType.FirstLevelId));
					nowValue = fdata != null ? fdata.StarCount : 0;
					break;
				default:
					break;
			}

			return nowValue;
		}

		public static bool Compared(ComparedType _type, int _tarValue, int _nowValue)
		{
			// The current value is always the left operand: MoreThan with target 10 passes at 11
			// but not at 10, while GreaterOrEqualTo passes at 10.
			bool ret = false;

			switch (_type)
			{
				// None accepts any value.
				case ComparedType.None:
					ret = true;
					break;
				case ComparedType.MoreThan:
					ret = _nowValue > _tarValue;
					break;
				case ComparedType.Less:
					ret = _nowValue < _tarValue;
					break;
				case ComparedType.GreaterOrEqualTo:
					ret = _nowValue >= _tarValue;
					break;
				case ComparedType.LessThanOrEqualTo:
					ret = _nowValue <= _tarValue;
					break;
				case ComparedType.EqualTo:
					ret = _nowValue == _tarValue;
					break;
				default:
					// An unknown operator is logged and counts as not met.
					DLog.LogError("错误的比对类型.type = " + _type);
					break;
			}

			return ret;
		}
	}
}
