/*
 * Works out which star conditions of a PVE level the player met, from the level's configured
 * condition types and limits and the player's rank, time and item count, and caches the result
 * after the first read.
 */
using UnityEngine;
using ScriptProject;

namespace ScriptProject.PVE
{
	/// <summary>
	/// PVE小关卡星级条件
	/// </summary>
	public sealed class StarCondition : BaseObject
    {
		private Config.PVESecondMapConfig.ConfigData mCfg;
		private Car.CarPlayerHumen mPlayer;
		private int stars = -1;
		public StarCondition(Car.CarPlayerHumen _player, int _pveid)
		{
			mCfg = AppMain.Get<ConfigManager>().Get<Config.PVESecondMapConfig>()[_pveid];
			mPlayer = _player;
		}
		public int Stars
		{
			get
			{
				if (stars != -1) return stars;
				else
				{
					// Stars is a bit set, not a count: rank sets 1, time 2 and items 4, so rank 2
					// against limit 3 with time 75 against limit 60 gives 1; -1 means not yet
					// computed, so later player changes are not picked up.
					stars = 0;
					var cnt = mCfg.ctypes.Length;
					for (int i = 0; i < cnt; i++)
					{
						switch ((StarConditionType)mCfg.ctypes[i])
						{
							case StarConditionType.krank:
								if (mCfg.typevalues[i] >= mPlayer.PlayerCtl.NowRank) stars |= 1;
								break;
							case StarConditionType.ktime:
								if (mCfg.typevalues[i] > mPlayer.UseTime) stars |= 2;
								break;
							case StarConditionType.kitem:
								if (mCfg.typevalues[i] <= mPlayer.GotItemCount) stars |= 4;
								break;
						}
					}
				}
				return stars;
			}
		}
    }
}
