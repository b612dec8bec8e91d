using System.Collections.Generic;
using ScriptProject.Car;
using ScriptProject.Player;

namespace ScriptProject.Module
{
	/// <summary>
	/// One race on one map. The constructor loads the map; the subclass makes the players. Init
	/// (after the scene loads) builds the cars, Self first, and shows the HUD; Start begins the start
	/// countdown; Update (every AppMain tick) counts down, runs the players and ends the race, which
	/// stops every car, records the results and shows the results screen.
	/// </summary>
	public abstract class GameMapBaseModule : BaseModule
	{
		protected const string cUIInGame = "uiingame.prefab";
		protected const string cUIEndGame = "uiendgame.prefab";
		protected const string cMusicKey = "mapmusic";
		/// <summary>
		/// Seconds of the start countdown, and of the end countdown after the first car finishes.
		/// </summary>
		protected const float cStartCount = 3f;
		protected const float cEndCount = 10f;
		protected const string cGoText = "GO";

		protected enum RaceState
		{
			kNone,
			kStartCount,
			kRacing,
			kEndCount,
			kEnd,
		}

		public GameMap Map { get; protected set; }
		public CarPlayerHumen Self { get; protected set; }

		/// <summary>
		/// Every player, Self included.
		/// </summary>
		public List<CarPlayer> Playerlist { get; protected set; }
		public int PlayerCount { get { return Playerlist.Count; } }
		public int SceneBuffid { get { return Map.Mapcfg.sbfid; } }
		public BaseModule IngameModule { get { return mInGame; } }
		public UIInGame InGameUI { get; protected set; }
		protected UIEndGame EndGameUI { get; set; }
		protected RaceState State { get; set; }

		/// <summary>
		/// Players in the order they finished.
		/// </summary>
		protected List<CarPlayer> FinishedList { get; set; }

		protected InGameModule mInGame;
		protected float mTimer;
		protected float mGoTimer;

		protected GameMapBaseModule(int _mapid)
		{
			Map = new GameMap(_mapid);
			Playerlist = new List<CarPlayer>();
			FinishedList = new List<CarPlayer>();
			mInGame = new InGameModule(this);
		}

		/// <summary>
		/// The human player at start position _pos; _carid -1 takes the car in the player's data.
		/// </summary>
		protected void CreatSelf(int _pos, int _carid)
		{
			Self = new CarPlayerHumen(_pos, this, _carid);
			AddPlayer(Self);
		}

		/// <summary>
		/// One AI car per entry of the map's ailist (its player id is the entry's index), on the
		/// start positions Self does not take.
		/// </summary>
		protected void CreatAIPlayers()
		{
			int selfpos = Self != null ? Self.PlayerPos : -1;
			int pos = 0;
			for (int i = 0, max = Map.Mapcfg.ailist.Length; i < max; i++)
			{
				if (pos == selfpos)
				{
					pos++;
				}
				AddPlayer(new CarAIPlayer(i, pos, this));
				pos++;
			}
		}

		protected void AddPlayer(CarPlayer _player)
		{
			_player.MaxCircleNumber = Map.Mapcfg.maxcircle;
			Playerlist.Add(_player);
		}

		public override bool Init()
		{
			if (!base.Init())
			{
				return false;
			}

			// Self is built first: the AI cars hand it to their AI events.
			Self.CreatPlayer();
			for (int i = 0; i < PlayerCount; i++)
			{
				if (Playerlist[i] != Self)
				{
					Playerlist[i].CreatPlayer();
				}
			}
			Self.AddCarList(Playerlist);

			mInGame.Init();
			InGameUI = (UIInGame)AppMain.Get<UIManager>().Show(cUIInGame, true);
			InGameUI.InitGameMap(this);
			ShowMode(InGameUI);
			Self.PlayerMsgUpdt.SetStartCount(null);
			Self.PlayerMsgUpdt.SetEndCount(null);

			AddSound(cMusicKey, Map.Mapcfg.map_music_name);
			PlaySound(cMusicKey, true);
			return true;
		}

		/// <summary>
		/// Calls the HUD's ShowPvp or ShowPve.
		/// </summary>
		protected abstract void ShowMode(UIInGame _ui);

		/// <summary>
		/// Records the race in the player's data (saved right after).
		/// </summary>
		protected abstract void RecordResult();

		/// <summary>
		/// Fills the results screen after ShowCommon.
		/// </summary>
		protected abstract void ShowResult(UIEndGame _ui);

		/// <summary>
		/// Level id sent with the SDK level events.
		/// </summary>
		protected abstract int LevelId { get; }

		public override void Start()
		{
			base.Start();
			State = RaceState.kStartCount;
			mTimer = cStartCount;
			Self.PlayerMsgUpdt.SetStartCount(CountText(mTimer));
			SDKTool.EventLevel(LevelId, SDKToolSpace.EventLevelType.enter, 0);
		}

		public virtual void Update()
		{
			mInGame.Update();
			switch (State)
			{
				case RaceState.kStartCount:
					mTimer -= AppMain.DeltaTime;
					if (mTimer > 0)
					{
						Self.PlayerMsgUpdt.SetStartCount(CountText(mTimer));
					}
					else
					{
						RunAll();
					}
					break;
				case RaceState.kRacing:
				case RaceState.kEndCount:
					UpdateRace();
					break;
			}
		}

		protected void RunAll()
		{
			State = RaceState.kRacing;
			Self.PlayerMsgUpdt.SetStartCount(cGoText);
			mGoTimer = 1f;
			mInGame.IsRacing = true;
			for (int i = 0; i < PlayerCount; i++)
			{
				Playerlist[i].Run();
			}
		}

		protected void UpdateRace()
		{
			if (mGoTimer > 0)
			{
				mGoTimer -= AppMain.DeltaTime;
				if (mGoTimer <= 0)
				{
					Self.PlayerMsgUpdt.SetStartCount(null);
				}
			}

			for (int i = 0; i < PlayerCount && State != RaceState.kEnd; i++)
			{
				Playerlist[i].Update();
			}

			if (State == RaceState.kEndCount)
			{
				mTimer -= AppMain.DeltaTime;
				if (mTimer > 0)
				{
					Self.PlayerMsgUpdt.SetEndCount(CountText(mTimer));
				}
				else
				{
					GameEnd();
				}
			}
		}

		/// <summary>
		/// Called by CarPlayer.Update when a car completes its laps. Self finishing ends the race;
		/// the first other finisher starts the end countdown.
		/// </summary>
		public void OnePlayerFinished(CarPlayer _player)
		{
			if (State == RaceState.kEnd || FinishedList.Contains(_player))
			{
				return;
			}
			FinishedList.Add(_player);

			if (_player == Self)
			{
				GameEnd();
			}
			else if (State == RaceState.kRacing)
			{
				State = RaceState.kEndCount;
				mTimer = cEndCount;
				Self.PlayerMsgUpdt.SetEndCount(CountText(mTimer));
			}
		}

		/// <summary>
		/// Whole seconds left, rounded up, as the HUD shows them.
		/// </summary>
		public static string CountText(float _seconds)
		{
			return ((int)System.Math.Ceiling(_seconds)).ToString();
		}

		/// <summary>
		/// Self's place: its rank when it finished, else last.
		/// </summary>
		protected int SelfPlace
		{
			get { return Self.IsFinished ? Self.Carctl.NowRank : PlayerCount; }
		}

		protected void GameEnd()
		{
			State = RaceState.kEnd;
			mInGame.IsRacing = false;
			for (int i = 0; i < PlayerCount; i++)
			{
				Playerlist[i].Stop();
			}
			Self.PlayerCtl.ChoseRank();
			Self.PlayerMsgUpdt.SetStartCount(null);
			Self.PlayerMsgUpdt.SetEndCount(null);

			RecordResult();
			PlayerData.Save();
			SDKTool.EventLevel(LevelId, Self.IsFinished ? SDKToolSpace.EventLevelType.finish : SDKToolSpace.EventLevelType.failure, StarCount);

			InGameUI.SetActive(false);
			EndGameUI = (UIEndGame)AppMain.Get<UIManager>().Show(cUIEndGame, true);
			EndGameUI.InitGameMap(this);
			EndGameUI.ShowCommon();
			ShowResult(EndGameUI);
		}

		/// <summary>
		/// Stars won in this race, for the SDK level event.
		/// </summary>
		protected virtual int StarCount
		{
			get { return 0; }
		}

		public override void Dispose()
		{
			// Before Init the players own no objects yet (no car, no camera).
			if (initModule)
			{
				for (int i = PlayerCount - 1; i >= 0; i--)
				{
					Playerlist[i].Dispose();
				}
			}
			Playerlist.Clear();
			if (InGameUI != null)
			{
				InGameUI.Dispose();
			}
			if (EndGameUI != null)
			{
				EndGameUI.Dispose();
			}
			mInGame.Dispose();
			base.Dispose();
		}
	}
}
