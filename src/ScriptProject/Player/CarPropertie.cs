using System.Collections.Generic;
using ScriptProject.Car;
using ScriptProject.Config;

namespace ScriptProject.Player
{
	/// <summary>
	/// 天赋数据 of an owned car, from its CarTalentConfig row.
	/// </summary>
	public class CarTalentData
	{
		public CarTalentData(CarTalentConfig.ConfigData _cfg)
		{
			type = (TalentType)_cfg.talenttype;
			value = _cfg.talentvalue;
		}

		public TalentType type { get; private set; }
		public float value { get; private set; }
	}

	/// <summary>
	/// 赛车属性 of an owned car: its talents (CarInfoConfig.talents) keyed by talent id.
	/// </summary>
	public class CarPropertie
	{
		public CarPropertie(int _carid)
		{
			id = _carid;
			talentList = new Dictionary<int, CarTalentData>();
			var cfg = AppMain.Get<ConfigManager>().Get<CarInfoConfig>()[_carid];
			if (cfg == null) return;
			var talentcfg = AppMain.Get<ConfigManager>().Get<CarTalentConfig>();
			foreach (int talentid in cfg.talents)
			{
				var tcfg = talentcfg[talentid];
				if (tcfg != null) talentList[talentid] = new CarTalentData(tcfg);
			}
		}

		public int id { get; private set; }
		public Dictionary<int, CarTalentData> talentList { get; private set; }

		/// <summary>
		/// Null if the car has no such talent.
		/// </summary>
		public CarTalentData GetTalent(int _talentid)
		{
			CarTalentData ret;
			talentList.TryGetValue(_talentid, out ret);
			return ret;
		}
	}

	/// <summary>
	/// 拥有的赛车 by car id, saved as rows of "CarsData" (talents are rebuilt from the config).
	/// </summary>
	public class CarsDataSet : Dictionary<int, CarPropertie>
	{
		private const string kTable = "CarsData";

		public CarsDataSet()
		{
			var table = LitEngine.Data.DataBase.Data[kTable];
			if (table == null) return;
			foreach (var row in table.Rows)
			{
				int carid = row.TryGetValue<int>("Id");
				base[carid] = new CarPropertie(carid);
			}
		}

		/// <summary>
		/// Null for a car not owned.
		/// </summary>
		public new CarPropertie this[int _carid]
		{
			get
			{
				CarPropertie ret;
				TryGetValue(_carid, out ret);
				return ret;
			}
		}

		/// <summary>
		/// Owns the car (if not yet) and writes its row; PlayerData.Save writes the file.
		/// </summary>
		public CarPropertie AddCar(int _carid)
		{
			if (!ContainsKey(_carid))
			{
				Add(_carid, new CarPropertie(_carid));
				LitEngine.Data.DataBase.Data.AddTable(kTable).AddRow(_carid.ToString())["Id"] = _carid;
			}
			return this[_carid];
		}

		/// <summary>
		/// Owns every car sold for stars (ExchangeType.kUseStars) whose price the star total now
		/// reaches. Returns the first car added, or null.
		/// </summary>
		public CarInfoConfig.ConfigData UnlockByStars()
		{
			CarInfoConfig.ConfigData ret = null;
			int stars = PlayerData.Pve.AllStarsCount;
			foreach (var cfg in AppMain.Get<ConfigManager>().Get<CarInfoConfig>().Values)
			{
				if (ContainsKey(cfg.id) || (ExchangeType)cfg.exchangetype != ExchangeType.kUseStars || stars < cfg.exchangevalue) continue;
				AddCar(cfg.id);
				if (ret == null) ret = cfg;
			}
			return ret;
		}
	}
}
