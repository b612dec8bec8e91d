/*
 * Drives the tutorial guide, achievements, display queue and quest value readers directly through
 * AppMain's managers, while the started game supplies the views they draw over. Each test starts
 * the game on its own data folder, seeds player records through PlayerData, calls a manager, then
 * checks the printed screen, AppMain.TimeScale or the manager's state. Calling Start() again
 * inside a test reloads the saved records, which is how the tests check that guide counts and
 * achievements persist. Private display fields are read by reflection, so those checks depend on
 * the field names.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ScriptProject.Achievement;
using ScriptProject.DisplaySystem;
using ScriptProject.Player;
using ScriptProject.Quest;
using Xunit;

/// <summary>
/// Tutorial guide, achievements, display queue and quest values: nothing in the game calls them
/// yet, so these call AppMain's managers as the game creates them, over the views the start
/// program shows.
/// </summary>
public class GuideTests : GameTest
{
    /// <summary>
    /// Path of the first stage's button in the career list. Clicking it starts stage 1, so the
    /// in-race guide has its HUD to point at.
    /// </summary>
    const string Stage1 = "uicareer.prefab/stagegroup/mainscrollview/Viewport/List/1/back";
    /// <summary>
    /// Guide highlight points are cloned from a template, so each one prints with a (Clone) suffix.
    /// The steps switch them between [on] and [off] on the screen.
    /// </summary>
    const string Points = "uiguide.prefab/sprites/layerpoint/ptemp(Clone)";

    /// <summary>
    /// These are looked up on every access rather than cached, so after a restart they return
    /// whatever AppMain holds then.
    /// </summary>
    static GuideManager Guide { get { return AppMain.Get<GuideManager>(); } }
    static AchievementManager Achievements { get { return AppMain.Get<AchievementManager>(); } }

    /// <summary>
    /// Gives the completed ids among achievements 1 to 18 in ascending order, so tests can compare
    /// against a plain sorted array.
    /// </summary>
    static int[] Done()
    {
        return Enumerable.Range(1, 18).Where(_id => Achievements[_id].IsDone).ToArray();
    }

    [Fact]
    public void MainGuideRunsItsStepsPausedThenRecordsItAndResumes()
    {
        Start();
        Do("wait 1");
        bool ended = false;
        // ShowGuide returns true when the guide opens. The callback flags when the guide's last
        // step ends.
        Assert.True(Guide.ShowGuide("main", () => ended = true));
        // The main guide stops the game clock while it runs.
        Assert.Equal(0, AppMain.TimeScale);
        // The first step lights the first point and dims the second. After a click the two swap.
        Assert.Contains(Points + " [on]\n" + Points + " [off]", Do("screen"));
        Assert.Contains(Points + " [off]\n" + Points + " [on]", Do("wait 1", "click uiguide.prefab/sceneclick"));
        // The third click reaches the step that puts a cloned match button on the mask.
        string s = Do("wait 1", "click uiguide.prefab/sceneclick", "click uiguide.prefab/mask/btnmatch(Clone)");
        // The next-button step only advances: the match screen does not open.
        Assert.False(Shows(s, "uimatch.prefab"));
        Assert.False(ended);
        // Clicking the cloned pve button ends the guide. Time resumes and the click goes through
        // to the entrance screen.
        s = Do("click uiguide.prefab/mask/btnpve(Clone)");
        Assert.True(ended);
        Assert.Equal(1, AppMain.TimeScale);
        Assert.True(Shows(s, "uientrance.prefab"));
        Assert.False(Shows(s, "uiguide.prefab"));

        // The restart checks that the finished guide was saved with the player's data.
        Start();
        Do("wait 1");
        Assert.Equal(1, PlayerData.Guide.GetFinishCount(1));
        // Only the effect step (no show limit) is left: it marks its button once, without the guide view.
        Assert.False(Guide.ShowGuide("main"));
        Assert.False(Guide.ShowGuide("main"));
        s = Do("screen");
        // Assert.Single shows the mark was added only once, despite the two ShowGuide calls.
        Assert.Single(s.Split('\n'), _l => _l == "uimain.prefab/btnpve/Guide-4");
        Assert.False(Shows(s, "uiguide.prefab"));
    }

    [Fact]
    public void GuideValueConditionsReadThePlayersStages()
    {
        Start();
        Do("wait 1");
        // An unknown key shows nothing. The career guide needs stage 1 passed, so a recorded
        // failure still leaves it hidden and only a successful pass opens it.
        Assert.False(Guide.ShowGuide("nokey"));
        Assert.False(Guide.ShowGuide("career"));
        PlayerData.Pve.SetPassResult(1, 0, 0, 0, 0, false);
        Assert.False(Guide.ShowGuide("career"));
        PlayerData.Pve.SetPassResult(1, 1, 60, 100, 1, true);
        Assert.True(Guide.ShowGuide("career"));
    }

    [Fact]
    public void PictureStepsIgnoreEarlyClicksEndOnceAndLeaveNothingOnTheMask()
    {
        Start();
        Do("wait 1");
        PlayerData.Pve.SetPassResult(1, 1, 60, 100, 1, true);
        int ended = 0;
        Assert.True(Guide.ShowGuide("career", () => ended++));
        // Unlike the main guide, the career guide leaves the clock running.
        Assert.Equal(1, AppMain.TimeScale);
        // A click right after opening only brings up the first picture. The step does not end yet,
        // so ended stays 0.
        Assert.True(Shows(Do("click uiguide.prefab/sceneclick"), "uiguide.prefab/mask/guide_rawimg_1(Clone)"));
        Assert.Equal(0, ended);
        // A second later the click is accepted and ends the guide exactly once.
        Do("wait 1", "click uiguide.prefab/sceneclick");
        Assert.Equal(1, ended);
        // The pvp rank of a new player is 1.
        Assert.True(Guide.ShowGuide("garage", () => ended++));
        string s = Do("screen");
        // The garage step shows its object, and the career guide's picture is no longer on the
        // mask.
        Assert.True(Shows(s, "uiguide.prefab/mask/guide_object_1(Clone) \"Tap to continue\""));
        Assert.DoesNotContain("guide_rawimg_1", s);
        // After 1.1 s the click ends the garage guide. A second ShowGuide for the same key then
        // returns false.
        Do("wait 1.1", "click uiguide.prefab/sceneclick");
        Assert.Equal(2, ended);
        Assert.False(Guide.ShowGuide("garage"));
    }

    [Fact]
    public void PressStepRunsTimeOnlyWhileBothButtonsAreHeldThenBlocksInput()
    {
        Start();
        // Starts stage 1 and waits 5 s, so the in-race buttons exist for the press step.
        Do("wait 1", "click uimain.prefab/btnpve", "click uientrance.prefab/btnstage", "click " + Stage1, "wait 5");
        bool ended = false;
        Assert.True(Guide.ShowGuide("ingame", () => ended = true));
        // Holding only the first mask button keeps time stopped. Time runs only while both are
        // down, and releasing either one stops it again.
        Do("down uiguide.prefab/mask/0", "wait 1");
        Assert.Equal(0, AppMain.TimeScale);
        Do("down uiguide.prefab/mask/1");
        Assert.Equal(1, AppMain.TimeScale);
        Do("up uiguide.prefab/mask/1");
        Assert.Equal(0, AppMain.TimeScale);
        // With both buttons held, after 3.5 s the HUD shows under the mask but the guide has not
        // ended. Two more seconds end it and restore normal time.
        string s = Do("down uiguide.prefab/mask/1", "wait 3.5");
        Assert.True(Shows(s, "uiingame.prefab/ctl/btnleft \"<\""));
        Assert.True(Shows(s, "uiguide.prefab/mask"));
        Assert.False(ended);
        s = Do("wait 2");
        Assert.True(ended);
        Assert.Equal(1, AppMain.TimeScale);
        Assert.False(Shows(s, "uiguide.prefab"));
    }

    [Fact]
    public void ButtonStepWithoutItsButtonWaitsOnTheMask()
    {
        Start();
        Do("wait 1", "click uimain.prefab/btnpve");
        // The guide opens while the entrance screen is up. The step that needs the match button
        // finds none, so the mask stays up with no cloned button on it.
        Assert.True(Guide.ShowGuide("main"));
        string s = Do("wait 1", "click uiguide.prefab/sceneclick", "wait 1", "click uiguide.prefab/sceneclick");
        Assert.True(Shows(s, "uiguide.prefab/mask") && !s.Contains("btnmatch(Clone)"));
    }

    [Fact]
    public void AchievementsCompleteWithTheirChildrenAndSurviveARestart()
    {
        Start();
        // Bitmask 7 marks all three stars for stage 1.
        PlayerData.Pve.SetPassResult(1, 7, 60, 100, 1, true);
        PlayerData.Info.AddFinished(1);
        Achievements.CalculationByType(AchievementType.Level);
        // 3 and 17 wait for their child 2 in the same list; 15 waits for 14 of another list.
        int[] done = { 1, 2, 3, 17, 18 };
        Assert.Equal(done, Done());
        // No calculation runs after this restart, so the same ids must come back from the saved
        // data.
        Start();
        Assert.Equal(done, Done());
    }

    [Fact]
    public void ParentListedBeforeItsChildrenCompletesInTheSamePass()
    {
        Start();
        for (int car = 2; car <= 4; car++)
        {
            // Cars 2 to 4 join the starting car 1, which gives the car list something to count.
            PlayerData.CarsData.AddCar(car);
        }
        // 7 stands before its children 5 and 6 in the car list: all three finish in one pass.
        Achievements.CalculationByType(AchievementType.Car);
        Assert.Equal(new[] { 5, 6, 7 }, Done());
    }

    [Fact]
    public void ParentInOneListCompletesWhenItsChildInAnotherDoes()
    {
        Start();
        PlayerData.Info.AddFinished(1);
        PlayerData.Info.AddFinished(2);
        PlayerData.Info.AddFinished(3);
        PlayerData.Info.AddN2O(new[] { 10 });
        // The Level pass completes only 1. CalculationAll then runs every list, so 13 and 14
        // complete, along with their parent 15 from another list.
        Achievements.CalculationByType(AchievementType.Level);
        Assert.Equal(new[] { 1 }, Done());
        Achievements.CalculationAll();
        Assert.Equal(new[] { 1, 13, 14, 15 }, Done());
    }

    [Fact]
    public void DisplaysWaitForTheirViewAndAreClearedWhenItHides()
    {
        Start();
        Do("wait 1");
        DisPlayManager displays = AppMain.Get<DisPlayManager>();
        // Two displays target the main view, which is showing. One targets the entrance view,
        // which is not.
        displays.Add(DisplayWindowType.Achievement, "uimain.prefab", 3);
        displays.Add(DisplayWindowType.Achievement, "uientrance.prefab", 4);
        displays.Add(DisplayWindowType.Quest, "uimain.prefab");
        // Reflection reads the private group dictionary and the isShow flag. If those fields are
        // renamed, GetField returns null and this test fails.
        var groups = (Dictionary<string, DisplayGroup>)typeof(DisPlayManager).GetField("groupList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(displays);
        FieldInfo shown = typeof(DisplayBase).GetField("isShow", BindingFlags.NonPublic | BindingFlags.Instance);
        DisplayBase waiting = groups["uientrance.prefab"][0];
        // Only one entry is left queued under the main view, and it is shown.
        Assert.True((bool)shown.GetValue(groups["uimain.prefab"][0]) && groups["uimain.prefab"].Count == 1);
        Assert.False((bool)shown.GetValue(waiting));
        // Leaving the main view empties its group and shows the entrance display that was waiting.
        Do("click uimain.prefab/btnpve");
        Assert.True((bool)shown.GetValue(waiting));
        Assert.Equal(0, groups["uimain.prefab"].Count);
    }

    [Fact]
    public void QuestValuesReadEveryPlayerRecord()
    {
        Start();
        // The expected values follow from these records. N2OCountAll 6 is 1+2+3. AllStarsCount 4
        // is three stars from bitmask 7 plus one from bitmask 1. levelUseTime 60 and
        // levelSingleMaxSpeed 150 are 60.7 and 150.9 cut to whole numbers. Stage 1 holds one pass
        // and one failure.
        PlayerData.Info.AddFinished(1);
        PlayerData.Info.AddFinished(3);
        PlayerData.Info.AddFailure();
        PlayerData.Info.AddN2O(new[] { 1, 2, 3 });
        PlayerData.Info.AddGotItem(4);
        PlayerData.Pve.SetPassResult(1, 7, 60.7f, 150.9f, 1, true);
        PlayerData.Pve.SetPassResult(1, 0, 0, 0, 0, false);
        PlayerData.Pve.SetPassResult(2, 1, 90, 80, 2, true);
        int[] s1 = { 1, 1 };
        var expected = new (QuestCondition, int[], int)[]
        {
            (QuestCondition.levelFinishedCount, null, 2), (QuestCondition.levelFailureCount, null, 1),
            (QuestCondition.levelUseTime, s1, 60), (QuestCondition.levelStar, s1, 7),
            (QuestCondition.levelSingleFinishedCount, s1, 1), (QuestCondition.levelSingleFailureCount, s1, 1),
            (QuestCondition.levelSingleMaxSpeed, s1, 150), (QuestCondition.levelSingleRankCount_1, s1, 1),
            (QuestCondition.levelSingleRankCount_2, new[] { 1, 2 }, 1), (QuestCondition.levelSingleRankCount_3, s1, 0),
            (QuestCondition.N2OCount_1, null, 1), (QuestCondition.N2OCount_2, null, 2),
            (QuestCondition.N2OCount_3, null, 3), (QuestCondition.N2OCountAll, null, 6),
            (QuestCondition.FinishedLevelCount, null, 2), (QuestCondition.StarsLevelCount_1, null, 2),
            (QuestCondition.StarsLevelCount_2, null, 1), (QuestCondition.StarsLevelCount_3, null, 1),
            (QuestCondition.AllStarsCount, null, 4), (QuestCondition.PlayLevelCount, null, 3),
            (QuestCondition.Ranking_1, null, 1), (QuestCondition.Ranking_2, null, 0),
            (QuestCondition.Ranking_3, null, 1), (QuestCondition.Ranking3Count, null, 2),
            (QuestCondition.FirstLevelUnlockCount, null, 2), (QuestCondition.SingleFirstLevelStarCount, new[] { 1 }, 4),
            (QuestCondition.GotItemCount, null, 4), (QuestCondition.gotcarCount, null, 1),
            (QuestCondition.gotcarsingle, new[] { -1, -1, 1 }, 1),
        };
        foreach (var (condition, aux, value) in expected)
        {
            // GetValue is called a second time only to build the failure message, which names the
            // condition and what it gave.
            Assert.True(value == QuestValue.GetValue((int)condition, aux), condition + " gives " + QuestValue.GetValue((int)condition, aux));
        }
    }

    [Fact]
    public void QuestValuesWithoutARecordOrAuxiliaryValue()
    {
        Start();
        // Stage 3 of chapter 1 has no record, so its use time reads 99999 rather than 0. A chapter
        // with no stars, an empty auxiliary array and condition 11 all give 0.
        Assert.Equal(99999, QuestValue.GetValue((int)QuestCondition.levelUseTime, new[] { 1, 3 }));
        Assert.Equal(0, QuestValue.GetValue((int)QuestCondition.SingleFirstLevelStarCount, new[] { 2 }));
        Assert.Equal(0, QuestValue.GetValue((int)QuestCondition.gotcarsingle, new int[0]));
        Assert.Equal(0, QuestValue.GetValue(11, null));
    }

    [Theory]
    [InlineData(ComparedType.None, true, true, true)]
    [InlineData(ComparedType.MoreThan, false, false, true)]
    [InlineData(ComparedType.Less, true, false, false)]
    [InlineData(ComparedType.GreaterOrEqualTo, false, true, true)]
    [InlineData(ComparedType.LessThanOrEqualTo, true, true, false)]
    [InlineData(ComparedType.EqualTo, false, true, false)]
    [InlineData((ComparedType)9, false, false, false)]
    public void ComparedPutsTheValueLeftOfTheTarget(ComparedType _type, bool _at4, bool _at5, bool _at6)
    {
        // Compared(type, 5, now) checks now against the target 5, with now on the left. MoreThan
        // holds only at 6 and Less only at 4. The undefined type 9 holds nowhere, while None holds
        // everywhere.
        Assert.Equal(new[] { _at4, _at5, _at6 }, new[] { 4, 5, 6 }.Select(_now => QuestValue.Compared(_type, 5, _now)).ToArray());
    }
}
