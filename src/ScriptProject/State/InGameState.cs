/*
 * Shared race state: entry loads the map's scene asynchronously, and the callback hides UI,
 * initializes the map and ends loading; Run starts the map, Update forwards each frame and Dispose
 * releases it.
 */
using ScriptProject.Player;
using UnityEngine.SceneManagement;
using ScriptProject.Module;

namespace ScriptProject.State
{
	public class InGameState : StateBase
	{
		public InGameState()
		{
		}
		protected ScriptProject.Module.GameMapBaseModule mMapdata;

		public override void Dispose()
		{
			mMapdata.Dispose();
			base.Dispose();
		}

		public override void OnEnter()
		{
			State = State_State.kst_loading;
			// The first state-data item must be the map module, since every later step uses it.
			mMapdata = GetData<ScriptProject.Module.GameMapBaseModule>(0);
			LoadSceneAsync(mMapdata.Map.Mapcfg.mapscenefile, LoadSceneEnd);
		}

		public override void Update()
		{
			mMapdata.Update();
		}

		public void LoadSceneEnd()
		{
			AppMain.Get<UIManager>().HideAll();
			mMapdata.Init();

			AppMain.Get<UIManager>().ReleaseAllHide();
			LoadEnd();
		}

		public override void Run()
		{
			mMapdata.Start();
			base.Run();
		}
	}
}
