using System;
using Xunit;
using Xunit.Abstractions;
using UnityEngine;

public class GuideTests : GameTest
{
    readonly ITestOutputHelper mOut;
    public GuideTests(ITestOutputHelper _out) { mOut = _out; }
    string G(string s) { return string.Join("\n", Array.FindAll(s.Split('\n'), l => l.Contains("uiguide") || l.Contains("btnleft") || l.Contains("btnright"))); }

    [Fact]
    public void Ingame()
    {
        Start();
        Do("wait 1", "click uimain.prefab/btnpve", "click uientrance.prefab/btnstage", "click uicareer.prefab/stagegroup/mainscrollview/Viewport/List/1/back", "wait 5");
        bool ended = false;
        mOut.WriteLine("ingame " + AppMain.Get<GuideManager>().ShowGuide("ingame", () => ended = true) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("wait 2", "screen")) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("down uiguide.prefab/mask/0", "wait 1", "screen")) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("down uiguide.prefab/mask/1", "wait 1", "screen")) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("up uiguide.prefab/mask/1", "wait 1", "screen")) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("down uiguide.prefab/mask/1", "wait 3", "screen")) + " ts " + AppMain.TimeScale + " ended " + ended);
        mOut.WriteLine(G(Do("wait 3", "screen")) + " ts " + AppMain.TimeScale + " ended " + ended);
    }

    [Fact]
    public void Others()
    {
        Start();
        Do("wait 1");
        bool ended = false;
        mOut.WriteLine("career " + AppMain.Get<GuideManager>().ShowGuide("career", () => ended = true));
        ScriptProject.Player.PlayerData.Pve.SetPassResult(1, 1, 60, 100, 1, true);
        mOut.WriteLine("career " + AppMain.Get<GuideManager>().ShowGuide("career", () => ended = true) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("wait 0.5", "click uiguide.prefab/sceneclick", "screen")));
        mOut.WriteLine("ended " + ended);
        mOut.WriteLine(G(Do("wait 1", "click uiguide.prefab/sceneclick", "screen")));
        mOut.WriteLine("ended " + ended);
        ended = false;
        mOut.WriteLine("garage " + AppMain.Get<GuideManager>().ShowGuide("garage", () => ended = true) + " ts " + AppMain.TimeScale);
        mOut.WriteLine(G(Do("screen")));
        mOut.WriteLine(G(Do("wait 1.1", "click uiguide.prefab/sceneclick", "screen")));
        mOut.WriteLine("ended " + ended);
        mOut.WriteLine("garage again " + AppMain.Get<GuideManager>().ShowGuide("garage", () => ended = true) + " nokey " + AppMain.Get<GuideManager>().ShowGuide("nokey"));
    }
    [Fact]
    public void Ach()
    {
        Start();
        Do("wait 1");
        var am = AppMain.Get<AchievementManager>();
        ScriptProject.Player.PlayerData.Pve.SetPassResult(1, 7, 60, 100, 1, true);
        ScriptProject.Player.PlayerData.Info.AddFinished(1);
        am.CalculationByType(ScriptProject.Achievement.AchievementType.Level);
        string st() { string r=""; for (int i = 1; i <= 18; i++) r += am[i].IsDone ? i + " " : ""; return r; }
        mOut.WriteLine("level: " + st());
        am.CalculationAll();
        mOut.WriteLine("all: " + st());
        Start();
        mOut.WriteLine("restart: " + st());
    }

    [Fact]
    public void Disp()
    {
        Start();
        Do("wait 1");
        var dm = AppMain.Get<DisPlayManager>();
        var f = typeof(DisPlayManager).GetField("groupList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        var isShow = typeof(ScriptProject.DisplaySystem.DisplayBase).GetField("isShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        dm.Add(ScriptProject.DisplaySystem.DisplayWindowType.Achievement, "uimain.prefab", 3);
        dm.Add(ScriptProject.DisplaySystem.DisplayWindowType.Achievement, "uientrance.prefab", 4);
        var g = (System.Collections.Generic.Dictionary<string, ScriptProject.DisplaySystem.DisplayGroup>)f.GetValue(dm);
        mOut.WriteLine("main " + isShow.GetValue(g["uimain.prefab"][0]) + " entrance " + isShow.GetValue(g["uientrance.prefab"][0]));
        Do("click uimain.prefab/btnpve");
        mOut.WriteLine("entrance " + isShow.GetValue(g["uientrance.prefab"][0]) + " main count " + g["uimain.prefab"].Count);
        Do("click uientrance.prefab/btnback");
        mOut.WriteLine("entrance count " + g["uientrance.prefab"].Count);
        try { dm.Add(ScriptProject.DisplaySystem.DisplayWindowType.Quest, "uimain.prefab", 3); } catch (Exception e) { mOut.WriteLine(e.GetType().Name); }
    }
}
