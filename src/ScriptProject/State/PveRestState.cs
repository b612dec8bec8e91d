/*
 * Transit state before a PVE race: it loads the login scene with the level id from its first
 * state-data item, and once running switches to PVEInGameState with a new map module for that
 * level, which that state reads as its first data item.
 */
using UnityEngine;
using ScriptProject.Player;
using UnityEngine.SceneManagement;
using ScriptProject.Module;

namespace ScriptProject.State
{
    public class PveRestState : StateBase
    {
		protected const string cScenename = "LoginScene";
		private int pveId;

		public PveRestState()
        {
        }

        public override void OnEnter()
        {
			pveId = GetData<int>(0);
			LoadScene(cScenename);
			LoadEnd();
		}

        public override void OnQuit()
        {
        }

		public override void Dispose()
		{
			base.Dispose();
		}

		public override void Run()
		{
			base.Run();
			//实例化地图数据
			AppMain.Get<StateManager>().ChangeState<ScriptProject.State.PVEInGameState>(new PveGameMapModule(pveId));
		}

		void TaskCall(string taskKey)
		{

		}
	}
}
