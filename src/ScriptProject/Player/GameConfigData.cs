/*
 * Keeps the sound switch in the "GameConfig" table, reading it once when the object is built and
 * writing it back in UpdateData.
 */
namespace ScriptProject.Player
{
	/// <summary>
	/// 游戏设置
	/// </summary>
	public class GameConfigData : PlayerBase
	{
		private const string kTable = "GameConfig";

		/// <summary>
		/// 声音开关, on by default
		/// </summary>
		public bool Audioon { get; set; }

		public GameConfigData()
		{
			var table = LitEngine.Data.DataBase.Data[kTable];
			// With no table the sound is on; otherwise the stored attribute is read, with true
			// passed as its default.
			Audioon = table == null || table.TryGetAttribute<bool>("Audioon", true);
		}

		public override void UpdateData()
		{
			LitEngine.Data.DataBase.Data.AddTable(kTable).Attribut["Audioon"] = Audioon;
		}
	}
}
