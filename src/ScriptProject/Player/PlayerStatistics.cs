using System.Collections.Generic;

namespace ScriptProject.Player
{
	/// <summary>
	/// 统计数据: counters over all races, read by QuestValue. Each is saved as a table attribute of
	/// its own name.
	/// </summary>
	public class PlayerStatistics : PlayerBase
	{
		private const string kTable = "PlayerStatistics";
		private static readonly string[] kKeys =
		{
			nameof(FinishedCount), nameof(FailureCount), nameof(N2OCount_1), nameof(N2OCount_2), nameof(N2OCount_3),
			nameof(N2OCountAll), nameof(GotItemCount), nameof(GotGoldCount), nameof(UsedGoldCount), nameof(GotDiamondCount),
			nameof(UsedDiamondCount), nameof(QuestGameEndCount), nameof(QuestCount), nameof(Ranking_1), nameof(Ranking_2), nameof(Ranking_3),
		};
		private Dictionary<string, int> mValues = new Dictionary<string, int>();

		public PlayerStatistics()
		{
			var table = LitEngine.Data.DataBase.Data[kTable];
			if (table == null) return;
			foreach (string key in kKeys)
			{
				mValues[key] = table.TryGetAttribute<int>(key);
			}
		}

		private int this[string _key]
		{
			get
			{
				int ret;
				mValues.TryGetValue(_key, out ret);
				return ret;
			}
			set { mValues[_key] = value; }
		}

		/// <summary>
		/// 完成次数
		/// </summary>
		public int FinishedCount { get { return this[nameof(FinishedCount)]; } }
		/// <summary>
		/// 失败次数
		/// </summary>
		public int FailureCount { get { return this[nameof(FailureCount)]; } }
		/// <summary>
		/// 氮气使用次数, per buff level (1 = level 0)
		/// </summary>
		public int N2OCount_1 { get { return this[nameof(N2OCount_1)]; } }
		public int N2OCount_2 { get { return this[nameof(N2OCount_2)]; } }
		public int N2OCount_3 { get { return this[nameof(N2OCount_3)]; } }
		public int N2OCountAll { get { return this[nameof(N2OCountAll)]; } }
		/// <summary>
		/// 获得道具数
		/// </summary>
		public int GotItemCount { get { return this[nameof(GotItemCount)]; } }
		public int GotGoldCount { get { return this[nameof(GotGoldCount)]; } }
		public int UsedGoldCount { get { return this[nameof(UsedGoldCount)]; } }
		public int GotDiamondCount { get { return this[nameof(GotDiamondCount)]; } }
		public int UsedDiamondCount { get { return this[nameof(UsedDiamondCount)]; } }
		public int QuestGameEndCount { get { return this[nameof(QuestGameEndCount)]; } }
		public int QuestCount { get { return this[nameof(QuestCount)]; } }
		/// <summary>
		/// 第1/2/3名次数
		/// </summary>
		public int Ranking_1 { get { return this[nameof(Ranking_1)]; } }
		public int Ranking_2 { get { return this[nameof(Ranking_2)]; } }
		public int Ranking_3 { get { return this[nameof(Ranking_3)]; } }

		/// <summary>
		/// A finished race: counts it, and its place when 1 to 3.
		/// </summary>
		public void AddFinished(int _ranking)
		{
			this[nameof(FinishedCount)]++;
			if (_ranking >= 1 && _ranking <= 3) this["Ranking_" + _ranking]++;
		}

		/// <summary>
		/// A failed race.
		/// </summary>
		public void AddFailure()
		{
			this[nameof(FailureCount)]++;
		}

		/// <summary>
		/// Adds nitrogen uses per buff level, as CarPlayerHumen.N2OCount holds them (index 0 =
		/// N2OCount_1); levels past 3 are ignored.
		/// </summary>
		public void AddN2O(int[] _counts)
		{
			for (int i = 0; i < _counts.Length && i < 3; i++)
			{
				this["N2OCount_" + (i + 1)] += _counts[i];
				this[nameof(N2OCountAll)] += _counts[i];
			}
		}

		/// <summary>
		/// Adds items picked up in a race.
		/// </summary>
		public void AddGotItem(int _count)
		{
			this[nameof(GotItemCount)] += _count;
		}

		public override void UpdateData()
		{
			var table = LitEngine.Data.DataBase.Data.AddTable(kTable);
			foreach (string key in kKeys)
			{
				table.Attribut[key] = this[key];
			}
		}
	}
}
