/*
 * Startup object: Awake keeps it across scene loads, starts crash reporting and the SDK, and fixes
 * the runtime settings. It then checks the data version and starts the script core with the
 * "AppMain" entry object. Pause, resume and quit events are passed on to SDKTool.
 */
using System;
using UnityEngine;

public class StartApp : MonoBehaviour {
	private const string versionTable = "VersionTable";
	private const string BuglyAppIDForAndroid = "YOUR_BUGLY_APP_ID";
	private const string BuglyAppKey = "YOUR_BUGLY_APP_KEY";

	public int DataVersion = 1;
	public int ScriptVersion = 1;
	public int CoreVersion = 1;
	public int ResVersion = 2;

	private object mScriptMain;

	void Awake () {
		DontDestroyOnLoad (gameObject);
		InitBuglySDK();

		SDKTool.InitSDK (gameObject);
		SDKTool.UmEvent ("AppInit", String.Empty);

		Application.runInBackground = true;
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		// Fullscreen at 1280x720.
		Screen.SetResolution(1280, 720, true);
		QualitySettings.SetQualityLevel (2);
		//Set Maximal FPS
		Application.targetFrameRate = 60;

		// Sets the minimum log level to Warning.
		DLog.MinLogType = DLogType.Warning;
		LogToFile.InitLogCallback ();

		if (CheckVersion()) {
			InitGame ();
		} else {
			UpdateGame ();
		}
	}

	/// <summary>
	/// Always returns true, so InitGame always runs. When the stored DataVersion is below the
	/// field, the data base is cleared, the version table is added back and the new version is
	/// stored. It always saves.
	/// </summary>
	bool CheckVersion() {
		LitEngine.Data.DataTable vtable = LitEngine.Data.DataBase.Data.AddTable (versionTable);
		if (vtable == null ||
		    vtable.TryGetAttribute<int> ("DataVersion") < DataVersion) {
			LitEngine.Data.DataBase.Data.Clear ();
			LitEngine.Data.DataBase.Data.AddFromTable (vtable);
			vtable.Attribut ["DataVersion"] = DataVersion;
		}
		LitEngine.Data.DataBase.Data.Save ();
		return true;
	}

	void InitGame() {
		LitEngine.GameCore.InitGameCore(LitEngine.UseScriptType.System, "ScriptProject");
		mScriptMain = LitEngine.GameCore.GetScriptObject("AppMain");
	}

	void UpdateGame() {
    }

	void OnApplicationQuit(){
		SDKTool.OnQuite ();
	}

	void OnApplicationPause(bool pause){
		if (pause) {
			SDKTool.OnPause ();
		} else {
			SDKTool.onResume ();
		}
	}

	void InitBuglySDK()
	{
		// Turns off auto-quit, starts the agent with the app id, and then turns on its exception
		// handler.
		BuglyAgent.ConfigAutoQuitApplication(false);
		//初始化
		BuglyAgent.InitWithAppId(BuglyAppIDForAndroid);
		BuglyAgent.EnableExceptionHandler();
	}
}
