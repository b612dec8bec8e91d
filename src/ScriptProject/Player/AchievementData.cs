using System.Collections.Generic;
using LitEngine.Data;

namespace ScriptProject.Player
{
	/// <summary>
	/// 成就进度 of one AchievementConfig id, saved as a row of "AchievementData".
	/// </summary>
	public class AchievementData : ValueBase<AchievementData>
	{
		public const string kTable = "AchievementData";

		public AchievementData(int _id)
		{
			Id = _id;
		}

		public AchievementData(DataRow _row)
		{
			Id = _row.TryGetValue<int>("Id");
			isSelfDone = _row.TryGetValue<bool>("isSelfDone");
			isChildrenDone = _row.TryGetValue<bool>("isChildrenDone");
		}

		public int Id { get; private set; }
		/// <summary>
		/// Its own quest condition has held.
		/// </summary>
		public bool isSelfDone { get; set; }
		/// <summary>
		/// All its children were done.
		/// </summary>
		public bool isChildrenDone { get; set; }
		public bool isDone { get { return isSelfDone && isChildrenDone; } }

		public override void SetData(DataRow _row)
		{
			_row["Id"] = Id;
			_row["isSelfDone"] = isSelfDone;
			_row["isChildrenDone"] = isChildrenDone;
		}

		public override void Mergerow(AchievementData other)
		{
			if (Id != other.Id) return;
			isSelfDone |= other.isSelfDone;
			isChildrenDone |= other.isChildrenDone;
		}

		/// <summary>
		/// Writes the row and the data file: progress is kept even if nothing saves after it.
		/// </summary>
		public override void UpdateDate()
		{
			UpdateDateByTable(kTable, Id.ToString());
			DataBase.Data.Save();
		}
	}

	/// <summary>
	/// 成就进度 of every achievement met so far.
	/// </summary>
	public class AchievementDataSet : PlayerBase
	{
		private Dictionary<int, AchievementData> mDatas = new Dictionary<int, AchievementData>();

		public AchievementDataSet()
		{
			var table = DataBase.Data[AchievementData.kTable];
			if (table == null) return;
			foreach (var row in table.Rows)
			{
				var data = new AchievementData(row);
				mDatas[data.Id] = data;
			}
		}

		/// <summary>
		/// The saved progress, or a new empty one (kept, saved on its first UpdateDate).
		/// </summary>
		public AchievementData GetOrCreat(int _id)
		{
			AchievementData ret;
			if (!mDatas.TryGetValue(_id, out ret))
			{
				ret = new AchievementData(_id);
				mDatas.Add(_id, ret);
			}
			return ret;
		}

		public override void UpdateData()
		{
			var table = DataBase.Data.AddTable(AchievementData.kTable);
			foreach (var data in mDatas.Values)
			{
				// Achievements with no progress yet are not written.
				if (data.isSelfDone || data.isChildrenDone) data.SetData(table.AddRow(data.Id.ToString()));
			}
		}
	}
}
