using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.PVE;

namespace ScriptProject.Module
{
	/// <summary>
	/// A career stage: the PVESecondMapConfig row gives the map, the car and the start position,
	/// and the players are built here.
	/// </summary>
	public class PveGameMapModule : GameMapBaseModule
	{
		public int PveId { get; protected set; }
		public PVESecondMapConfig.ConfigData PveConfig { get; protected set; }

		/// <summary>
		/// The car this race unlocked, else null.
		/// </summary>
		public CarInfoConfig.ConfigData NewCarCfg { get; protected set; }

		protected int mStars;

		public PveGameMapModule(int _pveid) : base(AppMain.Get<ConfigManager>().Get<PVESecondMapConfig>()[_pveid].mapid)
		{
			PveId = _pveid;
			PveConfig = AppMain.Get<ConfigManager>().Get<PVESecondMapConfig>()[_pveid];
			// A mapcarid of 0 or less races the player's own car.
			CreatSelf(PveConfig.playerPostion, PveConfig.mapcarid > 0 ? PveConfig.mapcarid : -1);
			CreatAIPlayers();
		}

		protected override int LevelId
		{
			get { return PveId; }
		}

		protected override int StarCount
		{
			get { return PveData.CountStars(mStars); }
		}

		protected override void ShowMode(UIInGame _ui)
		{
			_ui.ShowPve();
		}

		/// <summary>
		/// Stars (only when finished), the stage and chapter records, the statistics, and a car
		/// the new star total unlocks.
		/// </summary>
		protected override void RecordResult()
		{
			bool finished = Self.IsFinished;
			if (finished)
			{
				StarCondition condition = new StarCondition(Self, PveId);
				mStars = condition.Stars;
				condition.Dispose();
			}
			int place = SelfPlace;
			PlayerData.Pve.SetPassResult(PveId, mStars, Self.UseTime, Self.Carctl.GameMaxSpeed * 3.6f, place, finished);

			if (finished)
			{
				PlayerData.Info.AddFinished(place);
			}
			else
			{
				PlayerData.Info.AddFailure();
			}
			PlayerData.Info.AddN2O(Self.N2OCount);
			PlayerData.Info.AddGotItem(Self.GotItemCount);

			NewCarCfg = PlayerData.CarsData.UnlockByStars();
		}

		protected override void ShowResult(UIEndGame _ui)
		{
			_ui.ShowPve();
		}
	}
}
