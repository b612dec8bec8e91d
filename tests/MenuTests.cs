/*
 * Walks the menu screens through the same command interface a player uses, then checks the
 * player-data and config rules behind them. Tests click the paths printed on the screen and
 * compare the printed lines. They call Start() again to check that saved stars, the sound setting
 * and the chosen car survive a restart. Pass seeds a stage result and saves it, so later screens
 * and restarts see it. The last tests call PlayerData, ConfigManager and StateManager directly for
 * the unlock rules and for state changes.
 */
using ScriptProject.Config;
using ScriptProject.Player;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The menu jobs through the start program, then the rules they rest on.
/// </summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Path of the career stage list. Tests append a stage id and a child name.
    /// </summary>
    const string Career = "uicareer.prefab/stagegroup/mainscrollview/Viewport/List/";
    /// <summary>
    /// Root of the jigsaw popup's scroll view. Chapter pages and its ScrollRect sit below it.
    /// </summary>
    const string Jigsaw = "uijigsawpopup.prefab/jigsawgrounp/Scroll View";

    /// <summary>Records a finished stage with the star bitmask and saves, as a race's end does.</summary>
    static void Pass(int _stage, int _stars)
    {
        // Time 60, speed 100, rank 1 and success are fixed. Only the stage and the stars vary
        // between callers.
        PlayerData.Pve.SetPassResult(_stage, _stars, 60, 100, 1, true);
        PlayerData.Save();
    }

    [Fact]
    public void StartShowsMainMenuWithMusic()
    {
        Start();
        string s = Do("wait 1");
        Assert.True(Shows(s, "uimain.prefab/audiooff [on]"), s);
        Assert.True(Shows(s, "music: au_bgm_main volume 1"), s);
        // After the first start the player is no longer new and drives car 1.
        Assert.False(PlayerData.Player.IsNewPlayer);
        Assert.Equal(1, PlayerData.Player.Carid);
    }

    [Fact]
    public void PauseAndResumeReachTheAnalyticsService()
    {
        Start();
        // logMessageReceived is a static event. The handler is removed in finally so it stops
        // collecting log lines before later tests run.
        System.Collections.Generic.List<string> sent = new System.Collections.Generic.List<string>();
        UnityEngine.Application.LogCallback log = (_text, _stack, _type) => sent.Add(_text);
        UnityEngine.Application.logMessageReceived += log;
        try
        {
            Do("wait 1", "pause", "resume");
        }
        finally
        {
            UnityEngine.Application.logMessageReceived -= log;
        }
        // Only lines that start with the analytics prefix followed by "on" count. The pause line
        // must come before the resume line.
        Assert.Equal(new[] { "[Umeng stand-in] onPause", "[Umeng stand-in] onResume" }, sent.FindAll(_t => _t.StartsWith("[Umeng stand-in] on")));
    }

    [Fact]
    public void SoundToggleIsSavedAndAppliedOnNextStart()
    {
        Start();
        // The toggle mutes the music at once. The restart shows the setting was saved, and
        // toggling again brings volume back to 1.
        Assert.True(Shows(Do("wait 1", "click uimain.prefab/audiooff"), "music: au_bgm_main volume 0"));
        Start();
        string s = Do("wait 1");
        Assert.True(Shows(s, "uimain.prefab/audiooff [off]"), s);
        Assert.True(Shows(s, "music: au_bgm_main volume 0"), s);
        Assert.True(Shows(Do("click uimain.prefab/audiooff"), "music: au_bgm_main volume 1"));
    }

    [Fact]
    public void MatchShowsXpAndRankPopup()
    {
        Start();
        Do("wait 1");
        // XP added before the match screen opens shows as its score.
        PlayerData.Pvp.AddXP(5);
        string s = Do("click uimain.prefab/btnmatch");
        Assert.True(Shows(s, "uimatch.prefab/bturank/score \"5\""), s);
        // The rank button opens a popup, and its close button removes it. Back then returns to the
        // main view.
        Assert.True(Shows(Do("click uimatch.prefab/bturank"), "uimatch.prefab/popup/btnclose"));
        Assert.False(Shows(Do("click uimatch.prefab/popup/btnclose"), "uimatch.prefab/popup"));
        s = Do("click uimatch.prefab/btnback");
        Assert.True(Shows(s, "uimain.prefab") && !Shows(s, "uimatch.prefab"), s);
    }

    [Fact]
    public void EntranceShowsStarsAndCarTalents()
    {
        Start();
        Do("wait 1");
        // Bitmask 5 sets bits 0 and 2, so the stage counts 2 stars on both the entrance and the
        // career screens.
        Pass(1, 5);
        string s = Do("click uimain.prefab/btnpve");
        Assert.True(Shows(s, "uientrance.prefab/staricon/starnum \"2\""), s);
        Assert.True(Shows(s, "uientrance.prefab/garageentrance/talentview/Viewport/Content/2/speedbar/bar"), s);
        Assert.True(Shows(Do("click uientrance.prefab/garageentrance"), "uigarage.prefab/carshow/carname \"Starter\""));
        Assert.True(Shows(Do("click uigarage.prefab/btnback", "click uientrance.prefab/btnstage"), "uicareer.prefab/staricon/starnum \"2\""));
        Assert.True(Shows(Do("click uicareer.prefab/btnback", "click uientrance.prefab/btnback"), "uimain.prefab/btnpve"));
    }

    [Fact]
    public void GarageBrowsesUsesAndUnlocksCars()
    {
        Start();
        Do("wait 1");
        // Bitmask 3 gives 2 stars. That is enough for UnlockByStars to unlock car 2, which the
        // garage then lists with a use button.
        Pass(1, 3);
        PlayerData.CarsData.UnlockByStars();
        PlayerData.Save();
        string s = Do("click uimain.prefab/btnpve", "click uientrance.prefab/garageentrance", "click uigarage.prefab/btnleft");
        Assert.True(Shows(s, "uigarage.prefab/caestatus/1 \"In use\""), s);
        s = Do("click uigarage.prefab/btnright");
        Assert.True(Shows(s, "uigarage.prefab/carshow/talentview/Viewport/Content/3/name \"Nitro Time\""), s);
        s = Do("click uigarage.prefab/caestatus/2/btnuse");
        Assert.True(Shows(s, "uigarage.prefab/caestatus/1 \"In use\""), s);
        s = Do("click uigarage.prefab/btnright");
        Assert.True(Shows(s, "uigarage.prefab/caestatus/3/btnunlock/numtext \"<color=#ff0000>5</color>\""), s);
        // A locked car's unlock button opens a popup over the garage. Its goto button leaves the
        // garage for the career stage list.
        s = Do("click uigarage.prefab/caestatus/3/btnunlock");
        Assert.True(Shows(s, "uiunlockpop.prefab/btngoto") && Shows(s, "uigarage.prefab/btnright"), s);
        s = Do("click uiunlockpop.prefab/btngoto");
        Assert.True(Shows(s, Career + "1/back/stagenum \"1-1\"") && !Shows(s, "uigarage.prefab"), s);
        // The restart shows the use click was saved: car 2 is now the current car.
        Start();
        Do("wait 1");
        Assert.Equal(2, PlayerData.Player.Carid);
    }

    [Fact]
    public void CareerShowsChaptersAndStages()
    {
        Start();
        Do("wait 1");
        Pass(1, 5);
        string s = Do("click uimain.prefab/btnpve", "click uientrance.prefab/btnstage");
        // Bitmask 5 leaves bit 1 clear, so aim 0 shows as got and aim 1 as not got.
        Assert.True(Shows(s, Career + "1/back/unlock/aim0/got") && Shows(s, Career + "1/back/unlock/aim1/notgot"), s);
        Assert.True(Shows(s, Career + "1/back/unlock/aim1/aimvalue \"180\"") && Shows(s, Career + "3/back/lock"), s);
        // The stage group's back button returns to the chapter list, where chapter 2 is still
        // closed.
        s = Do("click uicareer.prefab/stagegroup/btnback");
        string chapters = "uicareer.prefab/missiongroup/mainscrollview/Viewport/List/";
        Assert.True(Shows(s, chapters + "1/back") && !Shows(s, chapters + "1/back/close"), s);
        Assert.True(Shows(s, chapters + "2/back/close") && !Shows(s, "uicareer.prefab/stagegroup"), s);
        // A closed chapter can still be opened to browse its stages, which stay locked.
        s = Do("click " + chapters + "2/back");
        Assert.True(Shows(s, Career + "4/back/lock") && Shows(s, Career + "6/back/stagename \"Summit\""), s);
        s = Do("click uicareer.prefab/btnback");
        Assert.True(Shows(s, "uientrance.prefab/btnstage") && !Shows(s, "uicareer.prefab"), s);
    }

    [Fact]
    public void JigsawPopupPagesChapters()
    {
        Start();
        Do("wait 1");
        // One star (bitmask 1) earns only the first jigsaw piece, so p0 is built and p1 is not.
        Pass(1, 1);
        string s = Do("click uimain.prefab/btnjigsaw");
        string row = Jigsaw + "/Viewport/Content/";
        Assert.True(Shows(s, row + "1/jigsawbuild/p0") && !Shows(s, row + "1/jigsawbuild/p1"), s);
        Assert.True(Shows(s, row + "2/decorate/missionname \"Mountain\"") && Shows(s, "uimain.prefab/btnpve"), s);
        // The ScrollRect is read directly because its position is not printed. The waits give the
        // scroll time to reach each end.
        ScrollRect scroll = GameHost.Find(Jigsaw).GetComponent<ScrollRect>();
        Do("click uijigsawpopup.prefab/btnright", "wait 2");
        Assert.True(scroll.horizontalNormalizedPosition > 0.95f, scroll.horizontalNormalizedPosition.ToString());
        Do("click uijigsawpopup.prefab/btnleft", "wait 2");
        Assert.True(scroll.horizontalNormalizedPosition < 0.05f, scroll.horizontalNormalizedPosition.ToString());
        // Opened from the career screen, the same popup shows the empty-piece tip and closes back
        // to career.
        s = Do("click uijigsawpopup.prefab/btnclose", "click uimain.prefab/btnpve", "click uientrance.prefab/btnstage", "click uicareer.prefab/btnjigsaw");
        Assert.True(Shows(s, row + "2/tip \"Win a stage to earn a piece of the picture.\"") && Shows(s, "uicareer.prefab/btnback"), s);
        s = Do("click uijigsawpopup.prefab/btnclose");
        Assert.True(Shows(s, "uicareer.prefab/btnback") && !Shows(s, "uijigsawpopup.prefab"), s);
    }

    [Fact]
    public void PlayerDataIsReadBackOnNextStart()
    {
        Start();
        Do("wait 1");
        // A new player owns only car 1, has no car 2 and has stage 1 selected.
        Assert.True(PlayerData.CarsData.Count == 1 && PlayerData.CarsData[2] == null && PlayerData.Pve.LastSelectMainPass == 1);
        Pass(1, 5);
        // Two stars from bitmask 5 let UnlockByStars unlock car 2. Pass saved before the unlock,
        // so the extra Save stores it for the restart.
        Assert.Equal(2, PlayerData.CarsData.UnlockByStars().id);
        PlayerData.Save();
        Start();
        Do("wait 1");
        Assert.False(PlayerData.Player.IsNewPlayer);
        Assert.Equal(1, PlayerData.Player.Carid);
        // After the restart, the unlocked car comes back with its talents, the stored bitmask
        // stays 5 and the star total is 2.
        Assert.NotNull(PlayerData.CarsData[2].GetTalent(3));
        Assert.Null(PlayerData.CarsData[3]);
        Assert.Equal(5, PlayerData.Pve.GetSecondLevel(1).Stars);
        Assert.Equal(2, PlayerData.Pve.AllStarsCount);
    }

    [Fact]
    public void StagesAndChaptersUnlockByConfigRules()
    {
        Start();
        Do("wait 1");
        ConfigManager cm = AppMain.Get<ConfigManager>();
        // These unlock checks read straight from the config rows, with no screen involved.
        System.Func<int, bool> stage = _id => PlayerData.Pve.IsUnlockSecondLevelByConfig(cm.Get<PVESecondMapConfig>()[_id]);
        System.Func<int, bool> chapter = _id => PlayerData.Pve.IsUnlockFirstLevelByConfig(cm.Get<PVEMainMapConfig>()[_id]);
        Assert.True(chapter(1) && stage(1) && !stage(2));
        // Passing stage 1 opens stage 2 only. Passing stage 2, even with one star, opens stage 3,
        // chapter 2 and stage 4, but not stage 5.
        Pass(1, 3);
        Assert.True(stage(2) && !stage(3) && !chapter(2) && !stage(4));
        Pass(2, 1);
        Assert.True(stage(3) && chapter(2) && stage(4) && !stage(5));
    }

    [Fact]
    public void StateChangeShowsItsScreenAndReleasesTheOthers()
    {
        Start();
        Do("wait 1", "click uimain.prefab/btnpve");
        // Car 2 is added so the garage can open on it, since it is passed as the state's argument.
        PlayerData.CarsData.AddCar(2);
        // ChangeState does not swap screens at once: the entrance is still printed right after the
        // call.
        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.LoginState>("garage", 2);
        Assert.True(Shows(GameHost.Screen(), "uientrance.prefab/btnstage"));
        // After a short wait the garage shows car 2. No entrance or loading screen is left, and no
        // UIRoot still holds the main view.
        string s = Do("wait 0.1");
        Assert.True(Shows(s, "uigarage.prefab/carshow/carname \"Comet\"") && Shows(s, "uigarage.prefab/caestatus/2/btnuse"), s);
        Assert.False(Shows(s, "uientrance.prefab") || Shows(s, "uiloading.prefab \"Loading\""), s);
        Assert.DoesNotContain(UnityEngine.Simulation.AllRoots, _r => _r.name == "UIRoot" && _r.transform.Find("uimain.prefab") != null);
        // Back from the garage lands on the entrance with 0 stars, because nothing was passed.
        Assert.True(Shows(Do("click uigarage.prefab/btnback"), "uientrance.prefab/staricon/starnum \"0\""));
    }
}
