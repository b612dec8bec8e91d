namespace ScriptProject.Player
{
	/// <summary>
	/// 玩家存档. Each part is created on first use from its DataBase table. Save writes every part
	/// created so far and then the data file, which the next start reads back.
	/// </summary>
	public static class PlayerData
	{
		private static PlayerInfo mPlayer;
		private static PlayerStatistics mInfo;
		private static PveData mPve;
		private static PvpData mPvp;
		private static GuideData mGuide;
		private static GameConfigData mConfig;
		private static AchievementDataSet mAchievement;
		private static CarsDataSet mCarsData;

		/// <summary>
		/// 玩家信息
		/// </summary>
		public static PlayerInfo Player { get { return mPlayer ?? (mPlayer = new PlayerInfo()); } }
		/// <summary>
		/// 统计数据
		/// </summary>
		public static PlayerStatistics Info { get { return mInfo ?? (mInfo = new PlayerStatistics()); } }
		/// <summary>
		/// PVE关卡记录
		/// </summary>
		public static PveData Pve { get { return mPve ?? (mPve = new PveData()); } }
		public static PvpData Pvp { get { return mPvp ?? (mPvp = new PvpData()); } }
		/// <summary>
		/// 引导完成次数
		/// </summary>
		public static GuideData Guide { get { return mGuide ?? (mGuide = new GuideData()); } }
		/// <summary>
		/// 游戏设置
		/// </summary>
		public static GameConfigData Config { get { return mConfig ?? (mConfig = new GameConfigData()); } }
		/// <summary>
		/// 成就进度
		/// </summary>
		public static AchievementDataSet Achievement { get { return mAchievement ?? (mAchievement = new AchievementDataSet()); } }
		/// <summary>
		/// 拥有的赛车. The indexer gives null for a car not owned.
		/// </summary>
		public static CarsDataSet CarsData { get { return mCarsData ?? (mCarsData = new CarsDataSet()); } }

		public static void Save()
		{
			// Cars are written when added, so only the PlayerBase parts are listed here.
			PlayerBase[] parts = { mPlayer, mInfo, mPve, mPvp, mGuide, mConfig, mAchievement };
			foreach (PlayerBase part in parts)
			{
				if (part != null) part.UpdateData();
			}
			LitEngine.Data.DataBase.Data.Save();
		}
	}
}
