/*
 * Plays whole races through the game's command interface, then checks the HUD, the results screen
 * and the saved game data. PVP races start from the match screen, find an opponent and count down.
 * PVE races start from stage 1 of the career list. Pvp and Pve hold the commands that reach the
 * countdown. Car, View and Fill read live scene objects. Table and Saved reread gamedata.json from
 * the test's data folder, so each check sees the latest save. In these tests, pressing O brings up
 * the results screen.
 */
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The races: PVP, PVE and keyboard driving through the start program, then the rules
/// the races rest on.
/// </summary>
public class RaceTests : GameTest
{
    const string Hud = "uiingame.prefab/";
    const string End = "uiendgame.prefab/";
    const string Stage = "uicareer.prefab/stagegroup/mainscrollview/Viewport/List/";
    /// <summary>
    /// Commands that go from the main menu to the start of a PVP match search.
    /// </summary>
    static readonly string[] Pvp = { "wait 1", "click uimain.prefab/btnmatch", "click uimatch.prefab/btnmatch" };
    /// <summary>
    /// Commands that open stage 1 from the main menu and wait one second into its countdown.
    /// </summary>
    static readonly string[] Pve = { "wait 1", "click uimain.prefab/btnpve", "click uientrance.prefab/btnstage", "click " + Stage + "1/back", "wait 1" };

    /// <summary>
    /// The player's car is the Meshes child of the Player-1000 object.
    /// </summary>
    static CarControl Car()
    {
        return GameHost.Find("Player-1000/Meshes").GetComponent<CarControl>();
    }

    static Camera View()
    {
        return GameHost.Find("CarCamera").GetComponent<Camera>();
    }

    /// <summary>
    /// HUD bars are filled images, so their level is read as fillAmount, from 0 to 1.
    /// </summary>
    static float Fill(string _path)
    {
        return GameHost.Find(_path).GetComponent<Image>().fillAmount;
    }

    /// <summary>
    /// Parses the whole save file on each call, so the values reflect the most recent save.
    /// </summary>
    JsonElement Table(string _table)
    {
        return JsonDocument.Parse(File.ReadAllText(Path.Combine(DataDir, "gamedata.json"))).RootElement.GetProperty(_table);
    }

    /// <summary>An attribute of a saved table, or of a saved row when _row is given.</summary>
    JsonElement Saved(string _table, string _name, string _row = null)
    {
        JsonElement t = Table(_table);
        // Table attributes sit under Attribut and rows under Rows, keyed by id as a string. For
        // example, map or stage 1 is row "1".
        return _row == null ? t.GetProperty("Attribut").GetProperty(_name) : t.GetProperty("Rows").GetProperty(_row).GetProperty(_name);
    }

    [Fact]
    public void PvpRaceFromMatchToResults()
    {
        Start();
        // The search starts at 0 s and finds a player after 4 s. Another 1.5 s later the countdown
        // shows 3, on lap 1 of 2.
        Assert.True(Shows(Do(Pvp), "uifind.prefab/search/time \"0\""));
        Assert.True(Shows(Do("wait 4"), "uifind.prefab/found \"Player found\""));
        string s = Do("wait 1.5");
        Assert.True(Shows(s, Hud + "srecount \"3\""));
        Assert.True(Shows(s, Hud + "lefttop/lap/lapnum \"1  /  2\""));
        Assert.True(Shows(s, "music: au_bgm_race_1 volume 1"));
        // Five seconds later the countdown is gone, the speed is no longer 0 and the map bar has
        // moved.
        s = Do("wait 5");
        Assert.DoesNotContain(Hud + "srecount", s);
        Assert.Contains(Hud + "lefttop/pos/posnum \"", s);
        Assert.DoesNotContain("speed/value \"0.<size=25>00</size>", s);
        Assert.True(Fill(Hud + "simplemap/map/valuebar") > 0);
        // Screen buttons steer and drift; a drift stores power; the nitrogen button spends it.
        float y = Car().PhysicsBody.eulerAngles.y;
        // Steering right while holding drift for 2.5 s turns the car and fills at least a third of
        // the energy bar.
        Do("down " + Hud + "ctl/btndriftright", "down " + Hud + "ctl/btnright", "wait 2.5", "up " + Hud + "ctl/btnright", "up " + Hud + "ctl/btndriftright");
        Assert.NotEqual(y, Car().PhysicsBody.eulerAngles.y, 1);
        float power = Fill(Hud + "energybar/bar");
        Assert.True(power >= 1 / 3f);
        // The nitrogen button spends more than 0.3 of the bar and adds a maximum-speed buff.
        Do("click " + Hud + "ctl/btnspray");
        Assert.True(Fill(Hud + "energybar/bar") < power - 0.3f);
        Assert.True(Car().mBuffAddMaxsp > 0);
        // Reset brings the car nearly to a stop.
        Do("click " + Hud + "btnreset");
        Assert.True(Car().NowSpeed < 1);
        // The player ends first on Harbor Circuit with a real time and gains 50 XP, with no rank
        // up.
        s = Do("key O", "keyup O", "wait 1");
        Assert.True(Shows(s, End + "common/mapname \"Harbor Circuit\""));
        Assert.True(Shows(s, End + "common/position/positionvalue \"1st\""));
        Assert.DoesNotContain("timevalue \"00:00:00\"", s);
        Assert.True(Shows(s, End + "pvp/rank/getxp/getxpnum \"+50\""));
        Assert.True(Shows(s, End + "pvp/rank/allxp/allxpnum \"50\""));
        Assert.True(Shows(s, End + "pvp/rank/rankicon"));
        Assert.DoesNotContain("rankup", s);
        // The match screen and the saved PvpMapData both hold 50 XP, and map row 1 records a use
        // time.
        Assert.True(Shows(Do("click " + End + "btnback", "wait 1", "click uimain.prefab/btnmatch"), "uimatch.prefab/bturank/score \"50\""));
        Assert.Equal(50, Saved("PvpMapData", "Xp").GetInt32());
        Assert.True(Saved("PvpMapData", "UseTime", "1").GetSingle() > 0);
    }

    [Fact]
    public void PveStageWithPauseRestartQuitAndWin()
    {
        Start();
        string s = Do(Pve);
        Assert.True(Shows(s, Hud + "srecount \"3\""));
        Assert.True(Shows(s, Hud + "btnpause \"Pause\""));
        // Stage 1 races from its own start position 2.
        Assert.Equal(new ScriptProject.Module.GameMap(1).Startpoint[2].position, Car().PhysicsBody.position);
        // Pausing after the countdown shows the pause panel. Resume starts the 3 count again, and
        // it is gone 3.5 s later.
        s = Do("wait 5", "click " + Hud + "btnpause");
        Assert.True(Shows(s, Hud + "pauseinterface \"Paused\""));
        s = Do("click " + Hud + "pauseinterface/btnresume");
        Assert.True(Shows(s, Hud + "srecount \"3\""), s);
        Assert.DoesNotContain(Hud + "srecount", Do("wait 3.5"));
        // Restart puts the car back at speed 0 with a fresh countdown.
        s = Do("click " + Hud + "btnpause", "click " + Hud + "pauseinterface/btnrestart", "wait 1");
        Assert.True(Shows(s, Hud + "srecount \"3\""));
        Assert.True(Shows(s, Hud + "speed/value \"0.<size=25>00</size>  km/h\""));
        // Quit goes to the career list and sets the clock back to 1.
        s = Do("wait 5", "click " + Hud + "btnpause", "click " + Hud + "pauseinterface/btnquit", "wait 1");
        Assert.True(Shows(s, Stage + "1/back/stagenum \"1-1\""));
        Assert.Equal(1f, AppMain.TimeScale);
        // The win earns all three aims with New jigsaw icons and unlocks the car Comet. Its goto
        // button opens the garage on that car.
        s = Do("click " + Stage + "1/back", "wait 5", "key O", "keyup O", "wait 1");
        for (int i = 0; i < 3; i++)
        {
            Assert.True(Shows(s, End + "pve/aim/aim" + i + "/get/jigsawiconnew \"New\""));
        }
        Assert.True(Shows(s, End + "unlocktag/carname \"Comet\""));
        s = Do("click " + End + "unlocktag/btngoto", "wait 1");
        Assert.True(Shows(s, "uigarage.prefab/carshow/carname \"Comet\""));
        // Back in career, 3 stars show, stage 2 is unlocked and stage 3 stays locked. The jigsaw
        // holds only the first piece.
        s = Do("click uigarage.prefab/btnback", "click uientrance.prefab/btnstage", "wait 1");
        Assert.True(Shows(s, "uicareer.prefab/staricon/starnum \"3\""));
        Assert.True(Shows(s, Stage + "1/back/unlock/aim2/got"));
        Assert.True(Shows(s, Stage + "2/back/unlock"));
        Assert.True(Shows(s, Stage + "3/back/lock"));
        s = Do("click uicareer.prefab/btnjigsaw", "wait 1");
        Assert.True(Shows(s, "uijigsawpopup.prefab/jigsawgrounp/Scroll View/Viewport/Content/1/jigsawbuild/p0"));
        Assert.DoesNotContain("jigsawbuild/p1", s);
    }

    [Fact]
    public void KeyboardDrivesTheCar()
    {
        Start();
        Do(Pve);
        // Input during the countdown is ignored, so the steering stays 0.
        Do("key LeftArrow", "wait 1");
        Assert.Equal(0, Car().SteerPart);
        Do("keyup LeftArrow", "wait 5");
        float y = Car().PhysicsBody.eulerAngles.y;
        // Once racing, LeftArrow steers left and makes SteerPart negative.
        Do("key LeftArrow", "wait 0.5");
        Assert.True(Car().SteerPart < 0);
        Assert.NotEqual(y, Car().PhysicsBody.eulerAngles.y, 1);
        // LeftShift with RightArrow drifts for 2.5 s and stores more than 1000 power. Space then
        // spends 1000 of it, within 50, and starts a speed buff that widens the camera's field of
        // view to between 61 and 90. E stops the car the way the reset button does.
        Do("keyup LeftArrow", "key LeftShift", "key RightArrow", "wait 2.5", "keyup RightArrow", "keyup LeftShift");
        float power = Car().NowPower;
        Assert.True(power > 1000);
        Do("key Space", "keyup Space");
        Assert.Equal(power - 1000, Car().NowPower, 50f);
        Assert.True(Car().mBuffAddMaxsp > 0);
        Do("wait 1");
        Assert.InRange(View().fieldOfView, 61, 90);
        Do("wait 1", "key E", "keyup E");
        Assert.True(Car().NowSpeed < 1);
    }

    [Fact]
    public void SecondPvpWinLevelsUpAndShowsRankUp()
    {
        Start();
        Do(Pvp);
        // Each win gives 50 XP. The second win brings the total to 100, which saves level 2 and
        // keeps the previous level 1 as LastLevel.
        Do("wait 10", "key O", "keyup O", "wait 1", "click " + End + "btnback", "wait 1");
        Do(Pvp);
        string s = Do("wait 10", "key O", "keyup O", "wait 1");
        Assert.True(Shows(s, End + "pvp/rank/allxp/allxpnum \"100\""));
        Assert.True(Shows(s, End + "pvp/rank/rankup \"Rank up\""));
        Assert.Equal(2, Saved("PvpMapData", "Level").GetInt32());
        Assert.Equal(1, Saved("PvpMapData", "LastLevel").GetInt32());
    }

    [Fact]
    public void AiFinishingFirstStartsTheEndCountAndSelfGetsLastPlace()
    {
        Start();
        Do(Pvp);
        // With no input the player never finishes. After 30 s an AI has finished and the end count
        // shows, and 11 s later the race closes with the player unplaced.
        string s = Do("wait 30");
        Assert.Contains(Hud + "endcount \"", s);
        s = Do("wait 11");
        Assert.True(Shows(s, End + "common/position/positionvalue \"Not finished\""));
        Assert.True(Shows(s, End + "common/timevalue \"00:00:00\""));
        // An unfinished race gives 20 XP and saves no row for map 1.
        Assert.True(Shows(s, End + "pvp/rank/getxp/getxpnum \"+20\""));
        Assert.Equal(20, Saved("PvpMapData", "Xp").GetInt32());
        Assert.False(Table("PvpMapData").GetProperty("Rows").TryGetProperty("1", out _));
    }

    [Fact]
    public void PveLostRaceWinsNothing()
    {
        Start();
        Do(Pve);
        // Idling for 45 s loses the stage. No aims are got, no car unlocks, and the saved row
        // records one failure and 0 stars.
        string s = Do("wait 45");
        Assert.True(Shows(s, End + "pve/aim/aim0/noget"));
        Assert.True(Shows(s, End + "pve/aim/aim1/noget"));
        Assert.DoesNotContain("unlocktag", s);
        s = Do("click " + End + "pve/btncontinue", "wait 1");
        Assert.True(Shows(s, "uicareer.prefab/staricon/starnum \"0\""));
        Assert.True(Shows(s, Stage + "2/back/lock"));
        Assert.Equal(1, Saved("PveSecondLevel", "FailureCount", "1").GetInt32());
        Assert.Equal(0, Saved("PveSecondLevel", "Stars", "1").GetInt32());
    }

    [Fact]
    public void PveStarsWonBeforeAreNotNewAgain()
    {
        Start();
        Do(Pve);
        // Winning, restarting and winning again saves stars 7 and a finish count of 2. The repeat
        // win shows no New icons and no unlock.
        Do("wait 5", "key O", "keyup O", "wait 1", "click " + End + "pve/btnrestart", "wait 1");
        string s = Do("wait 5", "key O", "keyup O", "wait 1");
        Assert.True(Shows(s, End + "pve/aim/aim0/get"));
        Assert.DoesNotContain("jigsawiconnew", s);
        Assert.DoesNotContain("unlocktag", s);
        Assert.Equal(7, Saved("PveSecondLevel", "Stars", "1").GetInt32());
        Assert.Equal(2, Saved("PveSecondLevel", "FinishedCount", "1").GetInt32());
    }

    [Fact]
    public void CommaDecimalLocaleReadsTheSameCarAndCameraData()
    {
        // The current culture is switched to one with a comma decimal separator, to check that the
        // car and camera data still read as before. For example, the first gear speed must stay
        // 8.4. The finally block restores the culture so later tests are not affected.
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Start();
            Do(Pve);
            Do("wait 5");
            // After a PVE start the camera still sits within 6 units of the car. The car scene
            // then loads car 2's data.
            Assert.True(Vector3.Distance(View().transform.position, Car().transform.position) < 6);
            Start(true);
            Do("pick carscene/cars 1", "wait 1");
            Assert.Equal(8.4f, GameHost.Find("p_car_2(Clone)/Meshes").GetComponent<CarControl>().mCarData.mGearSpeeds[0]);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }

    [Fact]
    public void PauseStopsTheClockAndTheControls()
    {
        Start();
        Do(Pve);
        // While paused, holding left for 2 s neither moves nor steers the car, and the clock stays
        // at 0.
        Do("wait 5", "click " + Hud + "btnpause");
        Vector3 at = Car().PhysicsBody.position;
        Do("down " + Hud + "ctl/btnleft", "wait 2");
        Assert.Equal(at, Car().PhysicsBody.position);
        Assert.Equal(0, Car().SteerPart);
        Assert.Equal(0f, AppMain.TimeScale);
        // Resume starts a countdown, so the car is still in place after 1 s and moving after 3
        // more. The left button held through the pause still does not steer.
        Do("click " + Hud + "pauseinterface/btnresume", "wait 1");
        Assert.Equal(at, Car().PhysicsBody.position);
        Do("wait 3");
        Assert.NotEqual(at, Car().PhysicsBody.position);
        Assert.Equal(0, Car().SteerPart);
    }
}
