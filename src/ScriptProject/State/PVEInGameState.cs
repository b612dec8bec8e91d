/*
 * PVE race state that, after the shared setup, records the level and its main pass as the last
 * selection and saves the player data.
 */
using ScriptProject.Player;
using UnityEngine.SceneManagement;
using ScriptProject.Module;

namespace ScriptProject.State
{
	public class PVEInGameState : InGameState
	{
		public PVEInGameState()
		{
		}

		public override void OnEnter()
		{
			base.OnEnter();
			PlayerData.Pve.LastSelectPass = GetData<PveGameMapModule>(0).PveId;
			PlayerData.Pve.LastSelectMainPass = GetData<PveGameMapModule>(0).PveConfig.mainpassid;
			ScriptProject.Player.PlayerData.Save();
		}
	}
}
