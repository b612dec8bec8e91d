using LitEngine.Data;

namespace ScriptProject.Player
{
	/// <summary>
	/// 一级关卡(章节)记录, saved as a row of "PveFirstLevel" keyed by the PVEMainMapConfig id.
	/// </summary>
	public class FirstLevel : ValueBase<FirstLevel>
	{
		public const string kTable = "PveFirstLevel";

		public FirstLevel(int _id, int _starcount = 0, int _photosigns = 0)
		{
			Id = _id;
			StarCount = _starcount;
			PhotoSigns = _photosigns;
		}

		public FirstLevel(DataRow _row)
		{
			Id = _row.TryGetValue<int>("Id");
			StarCount = _row.TryGetValue<int>("StarCount");
			PhotoSigns = _row.TryGetValue<int>("PhotoSigns");
		}

		public int Id { get; private set; }
		/// <summary>
		/// Stars won over the chapter's stages.
		/// </summary>
		public int StarCount { get; private set; }
		/// <summary>
		/// 拼图碎片: bit i set = jigsaw piece i earned, by finishing the chapter's stage i (its
		/// position in secendmaps) at least once.
		/// </summary>
		public int PhotoSigns { get; private set; }

		public override void SetData(DataRow _row)
		{
			_row["Id"] = Id;
			_row["StarCount"] = StarCount;
			_row["PhotoSigns"] = PhotoSigns;
		}

		/// <summary>
		/// Stars and pieces are never lost: the higher count and every piece are kept.
		/// </summary>
		public override void Mergerow(FirstLevel other)
		{
			if (Id != other.Id) return;
			if (other.StarCount > StarCount) StarCount = other.StarCount;
			PhotoSigns |= other.PhotoSigns;
		}

		public override void UpdateDate()
		{
			UpdateDateByTable(kTable, Id.ToString());
		}
	}
}
