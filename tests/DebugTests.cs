using System.Linq;
using Xunit;
using UnityEngine;

/// <summary>
/// The debug tools: the test hall, the find screen's debug panel and the car test scene.
/// </summary>
public class DebugTests : GameTest
{
    static CarControl Car(string _root)
    {
        return GameHost.Find(_root + "/Meshes").GetComponent<CarControl>();
    }

    /// <summary>
    /// Login's start enters the hall, whose dropdowns list the tables' ids; Run races the chosen
    /// map with the chosen car, which a new player does not own.
    /// </summary>
    [Fact]
    public void HallRacesChosenMapAndCar()
    {
        Start();
        Do("wait 1");
        AppMain.Get<UIManager>().Show("uilogin.prefab", true);
        string screen = Do("click uilogin.prefab/btnstart", "wait 1");
        Assert.True(Shows(screen, "UIHall.prefab/MapList <1,2,3> = 0"), screen);
        Assert.True(Shows(screen, "UIHall.prefab/CarList <1,2,3,4> = 0"), screen);
        Assert.False(Shows(screen, "uilogin.prefab"), screen);
        screen = Do("pick UIHall.prefab/MapList 1", "pick UIHall.prefab/CarList 2", "click UIHall.prefab/btnrun", "wait 3");
        Assert.True(Shows(screen, "uiingame.prefab") && Shows(screen, "music: au_bgm_race_2 volume 1"), screen);
        Assert.Equal(3, Car("Player-1000").mCarData.mId);
    }

    /// <summary>
    /// With sDebugUI the find screen shows the debug panel instead of searching, and Go starts
    /// PVE stage 1 (map 1).
    /// </summary>
    [Fact]
    public void FindDebugPanelStartsStageOne()
    {
        Start();
        UIFindPlayer.sDebugUI = true;
        string screen = Do("wait 1", "click uimain.prefab/btnmatch", "wait 1", "click uimatch.prefab/btnmatch", "wait 6");
        Assert.True(Shows(screen, "uifind.prefab/DebugUI/MapList <1,2,3> = 0"), screen);
        Assert.True(Shows(screen, "uifind.prefab/DebugUI/CarList <1,2,3,4> = 0"), screen);
        Assert.False(Shows(screen, "uifind.prefab/search"), screen);
        screen = Do("click uifind.prefab/DebugUI/BtnGo", "wait 3");
        Assert.True(Shows(screen, "uiingame.prefab/btnpause \"Pause\"") && Shows(screen, "music: au_bgm_race_1 volume 1"), screen);
    }

    /// <summary>
    /// Picking a car loads its view with its data and effect, where and as the old car was; the
    /// camera follows; reset re-reads the data.
    /// </summary>
    [Fact]
    public void CarScenePicksCarsAndResetsData()
    {
        Start(true);
        Do("pick carscene/cars 1", "wait 1");
        CarControl old = Car("p_car_2(Clone)");
        Assert.Equal(2, old.mCarData.mId);
        Assert.NotNull(old.transform.Find("p_car_e_smoke(Clone)"));
        old.transform.rotation = Quaternion.Euler(0, 90, 0);
        Vector3 place = old.transform.position;
        Do("pick carscene/cars 3", "wait 2");
        CarControl car = Car("p_car_4(Clone)");
        Assert.Equal(4, car.mCarData.mId);
        Assert.DoesNotContain(Simulation.AllRoots, _r => _r.name == "p_car_2(Clone)");
        Assert.True(car.transform.parent.position == place && Quaternion.Angle(car.transform.parent.rotation, Quaternion.Euler(0, 90, 0)) < 0.1f);
        Assert.True(Vector3.Distance(GameHost.Find("CarCamera").transform.position, car.transform.position) < 5);
        CarSpace.CarData data = car.mCarData;
        Do("click carscene/resetdata");
        Assert.NotSame(data, car.mCarData);
        Assert.Equal(4, car.mCarData.mId);
    }
}
