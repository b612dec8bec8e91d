using System.Collections.Generic;
using ScriptProject.Config;

namespace ScriptProject.Player
{
	/// <summary>
	/// 玩家PVE: the stage (SecondLevel) and chapter (FirstLevel) records, the last selections and
	/// the unlock rules.
	/// </summary>
	public class PveData : PlayerBase
	{
		private const string kTable = "PveData";
		private Dictionary<int, SecondLevel> mSecondLevels = new Dictionary<int, SecondLevel>();
		private Dictionary<int, FirstLevel> mFirstLevels = new Dictionary<int, FirstLevel>();

		/// <summary>
		/// 上次选择的小关
		/// </summary>
		public int LastSelectPass { get; set; }
		/// <summary>
		/// 上次选择的章节, a PVEMainMapConfig id (1 at first)
		/// </summary>
		public int LastSelectMainPass { get; set; }
		/// <summary>
		/// The record of the latest race's stage as it was before that race (empty if first
		/// played), so the results can mark newly won stars. Not saved.
		/// </summary>
		public SecondLevel LastSmallPass { get; private set; }

		public PveData()
		{
			LastSelectPass = 1;
			LastSelectMainPass = 1;
			var table = LitEngine.Data.DataBase.Data[kTable];
			if (table != null)
			{
				LastSelectPass = table.TryGetAttribute<int>("LastSelectPass", 1);
				LastSelectMainPass = table.TryGetAttribute<int>("LastSelectMainPass", 1);
			}
			var seconds = LitEngine.Data.DataBase.Data[SecondLevel.kTable];
			if (seconds != null)
			{
				foreach (var row in seconds.Rows)
				{
					var level = new SecondLevel(row);
					mSecondLevels[level.Id] = level;
				}
			}
			var firsts = LitEngine.Data.DataBase.Data[FirstLevel.kTable];
			if (firsts != null)
			{
				foreach (var row in firsts.Rows)
				{
					var level = new FirstLevel(row);
					mFirstLevels[level.Id] = level;
				}
			}
		}

		/// <summary>
		/// Number of bits set, i.e. stars in a star bitmask.
		/// </summary>
		public static int CountStars(int _stars)
		{
			int count = 0;
			for (; _stars != 0; _stars &= _stars - 1) count++;
			return count;
		}

		/// <summary>
		/// 星星总数 (stars won over all stages)
		/// </summary>
		public int AllStarsCount
		{
			get
			{
				int count = 0;
				foreach (var level in mSecondLevels.Values) count += level.StarCount;
				return count;
			}
		}
		/// <summary>
		/// Stages finished at least once.
		/// </summary>
		public int FinishedLevelCount
		{
			get
			{
				int count = 0;
				foreach (var level in mSecondLevels.Values) if (level.FinishedCount > 0) count++;
				return count;
			}
		}
		/// <summary>
		/// Stages with at least 1, 2 or 3 stars.
		/// </summary>
		public int StarsLevelCount_1 { get { return CountLevelsWithStars(1); } }
		public int StarsLevelCount_2 { get { return CountLevelsWithStars(2); } }
		public int StarsLevelCount_3 { get { return CountLevelsWithStars(3); } }
		/// <summary>
		/// Chapters unlocked now.
		/// </summary>
		public int FirstLevelUnlockCount
		{
			get
			{
				int count = 0;
				foreach (var cfg in AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>().Values) if (IsUnlockFirstLevelByConfig(cfg)) count++;
				return count;
			}
		}

		int CountLevelsWithStars(int _stars)
		{
			int count = 0;
			foreach (var level in mSecondLevels.Values) if (level.StarCount >= _stars) count++;
			return count;
		}

		/// <summary>
		/// Null if the stage was never played.
		/// </summary>
		public SecondLevel GetSecondLevel(int _id)
		{
			SecondLevel ret;
			mSecondLevels.TryGetValue(_id, out ret);
			return ret;
		}

		/// <summary>
		/// Null if no stage of the chapter was played.
		/// </summary>
		public FirstLevel GetFirstLevel(int _id)
		{
			FirstLevel ret;
			mFirstLevels.TryGetValue(_id, out ret);
			return ret;
		}

		/// <summary>
		/// Records a stage result (stars = StarCondition bitmask) and updates its chapter; the rows
		/// are written at once, PlayerData.Save writes the file. Returns the stage record.
		/// </summary>
		public SecondLevel SetPassResult(int _pveid, int _stars, float _usetime, float _maxspeed, int _ranking, bool _finished)
		{
			SecondLevel level = GetSecondLevel(_pveid);
			if (level == null)
			{
				level = new SecondLevel(_pveid);
				mSecondLevels.Add(_pveid, level);
			}
			LastSmallPass = level.Clone();
			level.Mergerow(new SecondLevel(_pveid, _stars, _usetime, _maxspeed, _ranking, _finished));
			level.UpdateDate();
			var cfg = AppMain.Get<ConfigManager>().Get<PVESecondMapConfig>()[_pveid];
			if (cfg != null) UpdateFirstLevel(cfg.mainpassid);
			return level;
		}

		/// <summary>
		/// Recounts a chapter's stars and jigsaw pieces from its stages.
		/// </summary>
		void UpdateFirstLevel(int _mainid)
		{
			var cfg = AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>()[_mainid];
			if (cfg == null) return;
			int stars = 0, signs = 0;
			for (int i = 0; i < cfg.secendmaps.Length; i++)
			{
				var level = GetSecondLevel(cfg.secendmaps[i]);
				if (level == null) continue;
				stars += level.StarCount;
				if (level.FinishedCount > 0) signs |= 1 << i;
			}
			FirstLevel first = GetFirstLevel(_mainid);
			if (first == null)
			{
				first = new FirstLevel(_mainid);
				mFirstLevels.Add(_mainid, first);
			}
			first.Mergerow(new FirstLevel(_mainid, stars, signs));
			first.UpdateDate();
		}

		/// <summary>
		/// A chapter is unlocked once played or when its unlock rule holds.
		/// </summary>
		public bool IsUnlockFirstLevelByConfig(PVEMainMapConfig.ConfigData _cfg)
		{
			return GetFirstLevel(_cfg.id) != null || IsUnlock(_cfg.unlocktype, _cfg.unlockvalue);
		}

		/// <summary>
		/// A stage is unlocked once played, or when its chapter (mainpassid) is unlocked and its own
		/// rule holds.
		/// </summary>
		public bool IsUnlockSecondLevelByConfig(PVESecondMapConfig.ConfigData _cfg)
		{
			if (GetSecondLevel(_cfg.id) != null) return true;
			var main = AppMain.Get<ConfigManager>().Get<PVEMainMapConfig>()[_cfg.mainpassid];
			if (main != null && !IsUnlockFirstLevelByConfig(main)) return false;
			return IsUnlock(_cfg.unlocktype, _cfg.unlockvalue);
		}

		/// <summary>
		/// unlocktype lists UnlockLevelType numbers, unlockvalue their values in the same order.
		/// Joined by '|' any one must hold (kOr), by '&amp;' all (kAnd). Empty or "0" = no rule.
		/// E.g. "1&amp;2" with [3,4]: stage 3 finished and 4 stars in all.
		/// </summary>
		bool IsUnlock(string _types, int[] _values)
		{
			if (string.IsNullOrEmpty(_types)) return true;
			var relation = _types.IndexOf('&') >= 0 ? UnlockLevelRelationship.kAnd : UnlockLevelRelationship.kOr;
			string[] types = _types.Split('|', '&');
			bool any = false, all = true, hasRule = false;
			for (int i = 0; i < types.Length; i++)
			{
				int type;
				if (!int.TryParse(types[i].Trim(), out type) || type == (int)UnlockLevelType.kNone) continue;
				bool ok = IsMeet((UnlockLevelType)type, _values != null && i < _values.Length ? _values[i] : 0);
				any |= ok;
				all &= ok;
				hasRule = true;
			}
			if (!hasRule) return true;
			return relation == UnlockLevelRelationship.kAnd ? all : any;
		}

		bool IsMeet(UnlockLevelType _type, int _value)
		{
			switch (_type)
			{
				case UnlockLevelType.kNeedLevelFinish:
					var level = GetSecondLevel(_value);
					return level != null && level.FinishedCount > 0;
				case UnlockLevelType.kNeedStar:
					return AllStarsCount >= _value;
				case UnlockLevelType.kNeedGold:
					return PlayerData.Info.GotGoldCount - PlayerData.Info.UsedGoldCount >= _value;
				default:
					return true;
			}
		}

		/// <summary>
		/// Stage and chapter rows are written when recorded; only the selections are written here.
		/// </summary>
		public override void UpdateData()
		{
			var table = LitEngine.Data.DataBase.Data.AddTable(kTable);
			table.Attribut["LastSelectPass"] = LastSelectPass;
			table.Attribut["LastSelectMainPass"] = LastSelectMainPass;
		}
	}
}
