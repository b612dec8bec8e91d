namespace ScriptProject.Player
{
	/// <summary>
	/// 玩家存档的一部分. Each part reads its DataBase table in its constructor and writes it back
	/// in UpdateData, which PlayerData.Save calls before saving the file.
	/// </summary>
	public abstract class PlayerBase
	{
		public abstract void UpdateData();
	}
}
