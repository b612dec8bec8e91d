namespace ScriptProject.Module
{
	/// <summary>
	/// Pause control of a race. Pausing stops the race clock (AppMain.TimeScale 0) and shows the
	/// HUD's pause panel; UnPauseBackCount counts down on unscaled time, then resumes.
	/// </summary>
	public class InGameModule : BaseModule
	{
		protected const float cBackCount = 3f;

		protected GameMapBaseModule mMap;
		protected float mBackTimer;

		/// <summary>
		/// Set by the map while the cars race.
		/// </summary>
		public bool IsRacing { get; set; }
		protected bool IsPaused { get; set; }

		/// <summary>
		/// Racing and not paused: the HUD's buttons work only then.
		/// </summary>
		public bool IsNormal { get { return IsRacing && !IsPaused; } }

		public InGameModule(GameMapBaseModule _map)
		{
			mMap = _map;
		}

		public void Pause()
		{
			if (!IsNormal)
			{
				return;
			}
			IsPaused = true;
			mBackTimer = 0;
			AppMain.TimeScale = 0;
			mMap.InGameUI.ShowPauseUI(true);
		}

		public void UnPauseBackCount()
		{
			if (!IsPaused || mBackTimer > 0)
			{
				return;
			}
			mMap.InGameUI.ShowPauseUI(false);
			mBackTimer = cBackCount;
			mMap.Self.PlayerMsgUpdt.SetStartCount(GameMapBaseModule.CountText(mBackTimer));
		}

		public void UnPause()
		{
			if (!IsPaused)
			{
				return;
			}
			IsPaused = false;
			mBackTimer = 0;
			AppMain.TimeScale = 1;
			mMap.InGameUI.ShowPauseUI(false);
			mMap.Self.PlayerMsgUpdt.SetStartCount(null);
		}

		/// <summary>
		/// Called by the map on every AppMain tick, paused or not.
		/// </summary>
		public void Update()
		{
			if (mBackTimer <= 0)
			{
				return;
			}
			mBackTimer -= AppMain.DeltaTimeNoScale;
			if (mBackTimer > 0)
			{
				mMap.Self.PlayerMsgUpdt.SetStartCount(GameMapBaseModule.CountText(mBackTimer));
			}
			else
			{
				UnPause();
			}
		}

		public override void Dispose()
		{
			// A race left while paused must not leave the game clock stopped.
			if (IsPaused)
			{
				AppMain.TimeScale = 1;
			}
			base.Dispose();
		}
	}
}
