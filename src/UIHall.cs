/*
 * Test launcher. The constructor lists every map id and car id from config in two dropdowns, and
 * RunBtn parses the selected texts back to ints, equips the car and starts a pvp race on the
 * chosen map.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptProject.Config;
using ScriptProject.Player;
using ScriptProject.Module;

//测试用地图
public class UIHall : UIBase 
{
    protected Dropdown mMapList;
    protected Dropdown mCarList;

    public UIHall(LitEngine.ScriptInterface.UIInterface _parent) : base(_parent)
	{
        mMapList = transform.Find("MapList").GetComponent<Dropdown>();
        mCarList = transform.Find("CarList").GetComponent<Dropdown>();

        mMapList.ClearOptions();
        mCarList.ClearOptions();
        var mapCfg = AppMain.Get<ConfigManager>().Get<MapConfig>();
        foreach (var id in mapCfg.Keys)
        {
            mMapList.options.Add(new Dropdown.OptionData(id.ToString()));
        }
        mMapList.RefreshShownValue();

        var carCfg = AppMain.Get<ConfigManager>().Get<CarTalentConfig>();
        foreach (var id in carCfg.Keys)
        {
            mCarList.options.Add(new Dropdown.OptionData(id.ToString()));
        }
        mCarList.RefreshShownValue();
    }

    protected void RunBtn()
    {
        PlayerData.Player.SetUsedCar(int.Parse(mCarList.options[mCarList.value].text));
        var mapid = int.Parse(mMapList.options[mMapList.value].text);
        PvpGameMapModule map = new PvpGameMapModule(mapid);
        // Unlike matchmaking, the player always takes start index 0, set before the AI players are
        // added.
        map.InitSelf(0, -1);
        map.InitAIPlayers();

        AppMain.Get<StateManager>().ChangeState<ScriptProject.State.InGameState>(map);
    }


}
