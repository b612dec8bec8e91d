/*
 * Counts finishes per guide id: the constructor loads them from the "GuideData" rows, Finished
 * adds one, and UpdateData writes one row per id back.
 */
using System.Collections.Generic;

namespace ScriptProject.Player
{
	/// <summary>
	/// 引导完成次数 per GuideConfig id, saved as rows of "GuideData".
	/// </summary>
	public class GuideData : PlayerBase
	{
		private const string kTable = "GuideData";
		private Dictionary<int, int> mFinishCounts = new Dictionary<int, int>();

		public GuideData()
		{
			var table = LitEngine.Data.DataBase.Data[kTable];
			if (table == null) return;
			foreach (var row in table.Rows)
			{
				// A later row with the same Id overwrites an earlier one.
				mFinishCounts[row.TryGetValue<int>("Id")] = row.TryGetValue<int>("Count");
			}
		}

		public int GetFinishCount(int _guideId)
		{
			int ret;
			// An id never finished leaves ret at its default, so its count is 0.
			mFinishCounts.TryGetValue(_guideId, out ret);
			return ret;
		}

		public void Finished(int _guideId)
		{
			mFinishCounts[_guideId] = GetFinishCount(_guideId) + 1;
		}

		public override void UpdateData()
		{
			var table = LitEngine.Data.DataBase.Data.AddTable(kTable);
			foreach (var pair in mFinishCounts)
			{
				var row = table.AddRow(pair.Key.ToString());
				row["Id"] = pair.Key;
				row["Count"] = pair.Value;
			}
		}
	}
}
