/*
 * Menu state in the login scene: the first state-data item is a tag choosing the screen, the
 * matching UI is shown while the others are hidden and released, and Run starts the main
 * background music if it loaded.
 */
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.State
{
    public class LoginState : StateBase
    {
		protected string cUIFile = "uimain.prefab";
		protected const string cScenename = "LoginScene";
		protected UnityEngine.AudioClip mAdclip;
		public const string cBgMusic = "au_bgm_main.ogg";
        public LoginState()
        {
        }

		public override void OnEnter()
		{
			LoadScene(cScenename);
			ShowUI(GetData<string>(0));
			mAdclip = (UnityEngine.AudioClip)LoadAsset(cBgMusic);
			LoadEnd();
		}
		void ShowUI(string tag)
		{
			// The pve tag reopens the career screen at the last chosen main pass, and the garage
			// tag shows the car whose id is the second state-data item.
			switch (tag)
			{
				case "main":
					// Each case reassigns cUIFile so that HideAll below spares the chosen prefab.
					cUIFile = "uimain.prefab";
					AppMain.Get<UIManager>().Show(cUIFile, true);
					break;
				case "pve":
					cUIFile = "uicareer.prefab";
					var uiCareer = (UICareer)AppMain.Get<UIManager>().Show(cUIFile, true);
					uiCareer.ShowSecondGroup(ScriptProject.Player.PlayerData.Pve.LastSelectMainPass);
					break;
				case "garage":
					cUIFile = "uigarage.prefab";
					var uiGarage = (UIGarage)AppMain.Get<UIManager>().Show(cUIFile, true);
					uiGarage.ShowCar(GetData<int>(1));
					break;
				case "pvp":
					cUIFile = "uimatch.prefab";
					AppMain.Get<UIManager>().Show(cUIFile, true);
					break;
				default:
					// An unknown or null tag reuses whatever cUIFile holds, which is uimain.prefab
					// on a new instance.
					AppMain.Get<UIManager>().Show(cUIFile, true);
					break;
			}
			AppMain.Get<UIManager>().HideAll(cUIFile);
			AppMain.Get<UIManager>().ReleaseAllHide();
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
