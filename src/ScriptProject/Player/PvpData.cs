/*
 * Keeps the player's PVP level, points, rank and best result per map in the "PvpMapData" table.
 * The constructor restores attributes and rows and derives rank from RankConfig. AddXP snapshots
 * the previous values before adding points and levels. SetPvpMapData merges a race result and
 * writes its row back, and UpdateData writes the attributes.
 */
using System.Collections.Generic;

namespace ScriptProject.Player
{
	/// <summary>
	/// 玩家PVP
	/// </summary>
	public class PvpData : PlayerBase
	{
		/// <summary>
		/// PVP赛车记录
		/// </summary>
		private Dictionary<int,PvpMapData> PvpMapDataDic;
		/// <summary>
		/// 等级
		/// </summary>
		public int Level { get; private set; }
		/// <summary>
		///  当前积分
		/// </summary>
		public int Xp { get; private set; }
		/// <summary>
		/// 段位 Level => RankConfig.rank
		/// </summary>
		public  int Rank { get; private set; }
		/// <summary>
		/// 赛车成绩值
		/// </summary>
		public class PvpMapData
		{
			/// <summary>
			/// A fresh record starts with its last time one unit slower and its last speed one
			/// lower than the best, so 30.5 and 120 give last values 31.5 and 119.
			/// </summary>
			public PvpMapData(int _id,float _usetime, float _maxspeed)
			{
				Id = _id;
				UseTime = _usetime;
				MaxSpeed = _maxspeed;
				LastUseTime = UseTime + 1;
				LastMaxSpeed = MaxSpeed - 1;
			}

			public PvpMapData(LitEngine.Data.DataRow _datarow)
			{
				Id = _datarow.TryGetValue<int>("Id");
				UseTime = _datarow.TryGetValue<float>("UseTime");
				MaxSpeed = _datarow.TryGetValue<float>("MaxSpeed");
				LastUseTime = _datarow.TryGetValue<float>("LastUseTime", 9999f);
				LastMaxSpeed = _datarow.TryGetValue<float>("LastMaxSpeed");
			}
			/// <summary>
			/// 关卡编号
			/// </summary>
			public int Id { get; private set; }
			/// <summary>
			/// 最快通关时间
			/// </summary>
			public float UseTime { get; protected set; }
			/// <summary>
			/// 最大速度
			/// </summary>
			public float MaxSpeed { get; protected set; }
			/// <summary>
			/// 上次通关时间
			/// </summary>
			public float LastUseTime { get; protected set; }
			/// <summary>
			/// 上次最大速度
			/// </summary>
			public float LastMaxSpeed { get; protected set; }
			/// <summary>
			/// 写入数据表行
			/// </summary>
			public void SetData(LitEngine.Data.DataRow _row)
			{
				_row["Id"] = Id;
				_row["UseTime"] = UseTime;
				_row["MaxSpeed"] = MaxSpeed;
				_row["LastUseTime"] = LastUseTime;
				_row["LastMaxSpeed"] = LastMaxSpeed;
			}
			void SetLastData()
			{
				LastUseTime = UseTime;
				LastMaxSpeed = MaxSpeed;
			}
			/// <summary>
			/// The current bests become the last values, then the lower time and higher speed are
			/// kept: best 30 merged with 28 gives last 30 and best 28, and merged with 35 gives
			/// last 30 and best 30. A different Id changes nothing.
			/// </summary>
			public void Mergerow(PvpMapData other)
			{
				if (Id != other.Id) return;

				SetLastData();
				if (UseTime > other.UseTime) UseTime = other.UseTime;
				if (MaxSpeed < other.MaxSpeed) MaxSpeed = other.MaxSpeed;
			}
		}
		public int LastLevel { get; private set; }
		public int LastXp { get; private set; }
		public int LastRank { get; private set; }

		public int LastAddXp { get; private set; }

		/// <summary>
		/// 获取pvp赛车记录
		/// </summary>
		public PvpMapData GetPvpMapData(int mapId)
		{
			if (PvpMapDataDic == null || !PvpMapDataDic.ContainsKey(mapId)) return null;
			return PvpMapDataDic[mapId];
		}
		/// <summary>
		/// 更新pvp赛车记录
		/// </summary>
		public PvpMapData SetPvpMapData(PvpMapData newPvpMapData)
		{
			if (newPvpMapData == null) return null;
			if (PvpMapDataDic == null) PvpMapDataDic = new Dictionary<int, PvpMapData>();
			if (!PvpMapDataDic.ContainsKey(newPvpMapData.Id)) PvpMapDataDic.Add(newPvpMapData.Id, newPvpMapData);
			else PvpMapDataDic[newPvpMapData.Id].Mergerow(newPvpMapData);

			// The row keyed by the map id as a string is filled from the stored record, so after a
			// merge it holds the merged values and the returned instance is the existing one, not
			// the argument.
			var table = LitEngine.Data.DataBase.Data.AddTable("PvpMapData");
			PvpMapDataDic[newPvpMapData.Id].SetData(table.AddRow(newPvpMapData.Id.ToString()));
			return PvpMapDataDic[newPvpMapData.Id];
		}
		public PvpData()
		{
			Level = 1;
			var table = LitEngine.Data.DataBase.Data["PvpMapData"];
			{
				if (table != null)
				{
					// Level and LastLevel default to 1 when missing; Rank is never stored and is
					// recomputed from Level below.
					Level = table.TryGetAttribute<int>("Level",1);
					Xp = table.TryGetAttribute<int>("Xp");
					LastXp = table.TryGetAttribute<int>("LastXp");
					LastLevel = table.TryGetAttribute<int>("LastLevel", 1);
                    LastRank = table.TryGetAttribute<int>("LastRank");
					var rowCount = table.RowCount;
					if (rowCount > 0)
					{
						PvpMapDataDic = new Dictionary<int, PvpMapData>();
						// The rows are copied into a list so they can be indexed, and a duplicate
						// Id among them makes Dictionary.Add throw.
						List<LitEngine.Data.DataRow> rowlist = new List<LitEngine.Data.DataRow>(table.Rows);
						for (int i = 0; i < rowCount; i++)
						{
							PvpMapData tmpdata = new PvpMapData(rowlist[i]);
							PvpMapDataDic.Add(tmpdata.Id, tmpdata);
						}
					}
				}
			}
			var rankcfg = AppMain.Get<ConfigManager>().Get<Config.RankConfig>()[Level];
			Rank = rankcfg != null ? rankcfg.rank : 1;
		}
		/// <summary>
		/// 增加积分
		/// </summary>
		public void AddXP(int _xp)
		{
			LastAddXp = _xp;
			LastXp = Xp;
			LastLevel = Level;
			LastRank = Rank;

			// Points are not reduced on level-up, so each integralmax is a running total: from
			// level 1 with limits 100 and 250, 90 + 200 = 290 passes both and continues checking
			// at level 3.
			Xp += _xp;
			while (IsLevelup())
			{
				LevelUp();
			}
		}
		/// <summary>
		/// 升级
		/// </summary>
		void LevelUp()
		{
			Level++;
			Rank = AppMain.Get<ConfigManager>().Get<Config.RankConfig>()[Level].rank;
		}

		/// <summary>
		/// 是否升级
		/// </summary>
		bool IsLevelup()
		{
			var cfg = AppMain.Get<ConfigManager>().Get<Config.RankConfig>()[Level];
			// A limit of 0 or less never levels up, which ends the loop in AddXP.
			if (cfg.integralmax > 0 && Xp >= cfg.integralmax)
				return true;
			return false;
		}

		public override void UpdateData()
		{
			var table = LitEngine.Data.DataBase.Data.AddTable("PvpMapData");
			table.Attribut["Level"] = Level;
			table.Attribut["Xp"] = Xp;
			table.Attribut["LastXp"] = LastXp;
			table.Attribut["LastLevel"] = LastLevel;
			table.Attribut["LastRank"] = LastRank;
		}
	}
}
