/*
 * Finding-player state: entry loads the login scene, shows the find UI while hiding and releasing
 * the others, loads the music clip named in the audio config and ends loading at once; Run plays
 * that clip if it loaded.
 */
using ScriptProject.Config;


namespace ScriptProject.State
{
	/// <summary>
	/// 寻找玩家状态
	/// </summary>
	public class FindPlatyerState : StateBase
	{
		protected string cUIFile = "uifind.prefab";
		protected const string cScenename = "LoginScene";
		protected string mAdclipname;
		protected string mFoundclipname;
		protected UnityEngine.AudioClip mAdclip;
		public FindPlatyerState()
		{
		}

		public override void OnEnter()
		{
			LoadScene(cScenename);

			AppMain.Get<UIManager>().Show(cUIFile, true);
			AppMain.Get<UIManager>().HideAll(cUIFile);
			AppMain.Get<UIManager>().ReleaseAllHide();
			mAdclipname = AppMain.Get<ConfigManager>().Get<AudioConfig>()[9].a_res_name;
			mAdclip = (UnityEngine.AudioClip)LoadAsset(mAdclipname);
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
			if (mAdclip != null)
				LitEngine.PlayAudioManager.PlayMusic(mAdclip);
			base.Run();
		}
	}
}
