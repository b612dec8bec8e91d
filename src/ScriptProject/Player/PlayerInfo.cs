namespace ScriptProject.Player
{
	/// <summary>
	/// 玩家信息: id and the car in use.
	/// </summary>
	public class PlayerInfo : PlayerBase
	{
		private const string kTable = "PlayerInfo";
		/// <summary>
		/// The local player's id, kept apart from the small ids of the AI cars.
		/// </summary>
		private const int kNewPlayerId = 1000;
		/// <summary>
		/// 初始赛车
		/// </summary>
		private const int kStartCarId = 1;

		public int Playerid { get; private set; }
		/// <summary>
		/// 使用中的赛车
		/// </summary>
		public int Carid { get; private set; }
		/// <summary>
		/// True until InitNewPlayer has run once.
		/// </summary>
		public bool IsNewPlayer { get; private set; }

		public PlayerInfo()
		{
			IsNewPlayer = true;
			var table = LitEngine.Data.DataBase.Data[kTable];
			if (table != null)
			{
				IsNewPlayer = table.TryGetAttribute<bool>("IsNewPlayer", true);
				Playerid = table.TryGetAttribute<int>("Playerid");
				Carid = table.TryGetAttribute<int>("Carid");
			}
		}

		/// <summary>
		/// Gives the starting car, owned and in use, and saves.
		/// </summary>
		public void InitNewPlayer()
		{
			IsNewPlayer = false;
			Playerid = kNewPlayerId;
			PlayerData.CarsData.AddCar(kStartCarId);
			Carid = kStartCarId;
			PlayerData.Save();
		}

		public void SetUsedCar(int _carid)
		{
			Carid = _carid;
		}

		public override void UpdateData()
		{
			var table = LitEngine.Data.DataBase.Data.AddTable(kTable);
			table.Attribut["IsNewPlayer"] = IsNewPlayer;
			table.Attribut["Playerid"] = Playerid;
			table.Attribut["Carid"] = Carid;
		}
	}
}
