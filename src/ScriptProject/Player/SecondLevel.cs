using LitEngine.Data;

namespace ScriptProject.Player
{
	/// <summary>
	/// 二级关卡(小关)记录, saved as a row of "PveSecondLevel" keyed by the PVESecondMapConfig id.
	/// </summary>
	public class SecondLevel : ValueBase<SecondLevel>
	{
		public const string kTable = "PveSecondLevel";
		/// <summary>
		/// UseTime of a stage never finished; QuestValue reads the same value for no record.
		/// </summary>
		private const float kNoTime = 99999f;

		public SecondLevel(int _id)
		{
			Id = _id;
			UseTime = kNoTime;
		}

		/// <summary>
		/// One race's result as a record: counts of 0 or 1, and its time only when finished.
		/// </summary>
		public SecondLevel(int _id, int _stars, float _usetime, float _maxspeed, int _ranking, bool _finished) : this(_id)
		{
			Stars = _stars;
			MaxSpeed = _maxspeed;
			if (!_finished)
			{
				FailureCount = 1;
				return;
			}
			UseTime = _usetime;
			FinishedCount = 1;
			Ranking_1 = _ranking == 1 ? 1 : 0;
			Ranking_2 = _ranking == 2 ? 1 : 0;
			Ranking_3 = _ranking == 3 ? 1 : 0;
		}

		public SecondLevel(DataRow _row)
		{
			Id = _row.TryGetValue<int>("Id");
			Stars = _row.TryGetValue<int>("Stars");
			UseTime = _row.TryGetValue<float>("UseTime", kNoTime);
			MaxSpeed = _row.TryGetValue<float>("MaxSpeed");
			FinishedCount = _row.TryGetValue<int>("FinishedCount");
			FailureCount = _row.TryGetValue<int>("FailureCount");
			Ranking_1 = _row.TryGetValue<int>("Ranking_1");
			Ranking_2 = _row.TryGetValue<int>("Ranking_2");
			Ranking_3 = _row.TryGetValue<int>("Ranking_3");
		}

		public int Id { get; private set; }
		/// <summary>
		/// 星星: a bitmask, bit i for aim i (StarCondition: 1 rank, 2 time, 4 items).
		/// </summary>
		public int Stars { get; private set; }
		/// <summary>
		/// Number of stars won (bits set in Stars).
		/// </summary>
		public int StarCount { get { return PveData.CountStars(Stars); } }
		/// <summary>
		/// 最快通关时间
		/// </summary>
		public float UseTime { get; private set; }
		/// <summary>
		/// 最大速度
		/// </summary>
		public float MaxSpeed { get; private set; }
		public int FinishedCount { get; private set; }
		public int FailureCount { get; private set; }
		/// <summary>
		/// 第1/2/3名次数
		/// </summary>
		public int Ranking_1 { get; private set; }
		public int Ranking_2 { get; private set; }
		public int Ranking_3 { get; private set; }

		public SecondLevel Clone()
		{
			return (SecondLevel)MemberwiseClone();
		}

		public override void SetData(DataRow _row)
		{
			_row["Id"] = Id;
			_row["Stars"] = Stars;
			_row["UseTime"] = UseTime;
			_row["MaxSpeed"] = MaxSpeed;
			_row["FinishedCount"] = FinishedCount;
			_row["FailureCount"] = FailureCount;
			_row["Ranking_1"] = Ranking_1;
			_row["Ranking_2"] = Ranking_2;
			_row["Ranking_3"] = Ranking_3;
		}

		/// <summary>
		/// Adds a race result (or another record) of the same stage: stars OR-ed, best time, top
		/// speed, counts summed.
		/// </summary>
		public override void Mergerow(SecondLevel other)
		{
			if (Id != other.Id) return;
			Stars |= other.Stars;
			if (other.UseTime < UseTime) UseTime = other.UseTime;
			if (other.MaxSpeed > MaxSpeed) MaxSpeed = other.MaxSpeed;
			FinishedCount += other.FinishedCount;
			FailureCount += other.FailureCount;
			Ranking_1 += other.Ranking_1;
			Ranking_2 += other.Ranking_2;
			Ranking_3 += other.Ranking_3;
		}

		public override void UpdateDate()
		{
			UpdateDateByTable(kTable, Id.ToString());
		}
	}
}
