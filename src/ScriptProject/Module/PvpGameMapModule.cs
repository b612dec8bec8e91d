using UnityEngine;
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.Module
{
	/// <summary>
	/// A ranked race: the caller picks the start position and builds the players.
	/// </summary>
	public class PvpGameMapModule : GameMapBaseModule
	{
		public PvpGameMapModule(int _mapid) : base(_mapid)
		{
		}

		/// <summary>
		/// The human player at start position _pos; _carid -1 takes the car in the player's data.
		/// </summary>
		public void InitSelf(int _pos, int _carid)
		{
			CreatSelf(_pos, _carid);
		}

		public void InitAIPlayers()
		{
			CreatAIPlayers();
		}

		protected override int LevelId
		{
			get { return Map.MapId; }
		}

		protected override void ShowMode(UIInGame _ui)
		{
			_ui.ShowPvp();
		}

		/// <summary>
		/// XP for the place from the rank row's getibylev (index place - 1; the last entry for a
		/// place past the list), and the map record (time, top speed in km/h) when Self finished.
		/// </summary>
		protected override void RecordResult()
		{
			int place = SelfPlace;
			int[] xps = AppMain.Get<ConfigManager>().Get<RankConfig>()[PlayerData.Pvp.Level].getibylev;
			int xp = xps.Length > 0 ? xps[Mathf.Clamp(place - 1, 0, xps.Length - 1)] : 0;
			PlayerData.Pvp.AddXP(xp);
			if (Self.IsFinished)
			{
				PlayerData.Pvp.SetPvpMapData(new PvpData.PvpMapData(Map.MapId, Self.UseTime, Self.Carctl.GameMaxSpeed * 3.6f));
			}
			SDKTool.SetUserLevel(PlayerData.Pvp.Level);
		}

		protected override void ShowResult(UIEndGame _ui)
		{
			UIEndGame.ShowPvpData data = new UIEndGame.ShowPvpData();
			data.TopSpeed = Self.Carctl.GameMaxSpeed * 3.6f;
			data.GameRankings = SelfPlace;
			_ui.ShowPvp(data);
		}
	}
}
