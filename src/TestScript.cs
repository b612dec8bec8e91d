using LitEngine;
using ScriptProject;
using ScriptProject.Car;
using CarSpace;
using ScriptProject.Player;
using ScriptProject.Quest;
using ScriptProject.State;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Debug scene component that swaps the driven car for the id picked in the dropdown, keeping the
/// old car's position and heading.
/// </summary>
public class TestScript : MonoBehaviour
{

    public CarCamera carcamera_;
    public Dropdown dropdownlist;
    CarControl carcontrol_;
    ExcelCarData mCarDatas;
    ExcelCarConfig mCarConfig;
    int mid;
    public CarCameraSpace.CamerFollowType Follownormal = CarCameraSpace.CamerFollowType.kfollownormal;
    object mScriptMain;
    void Awake()
    {
        LogToFile.InitLogCallback();
        LogToFile.AddSaveToFileLogType(LogType.Log);
        QualitySettings.SetQualityLevel(2);
        Application.targetFrameRate = 60;
        // The script core must be set up here in Awake, before mScriptMain is fetched from it.
        GameCore.InitGameCore(UseScriptType.CSharp, "ScriptProject");
        mScriptMain = GameCore.GetScriptObject("AppMain");
    }

    // Use this for initialization
    void Start()
    {
        mCarDatas = new ExcelCarData();
        mCarConfig = new ExcelCarConfig();
    }
    // Update is called once per frame
    void Update()
    {

    }

    void RestCar()
    {
        CarSpace.CarData cd = mCarDatas.GetCarData(mid);
        GameObject Com = Instantiate(Resources.Load("Car/p_car_" + mid)) as GameObject;
        // If the prefab did not instantiate, return before the current car is touched, so the old
        // car stays driveable.
        if (Com == null)
        {
            return;
        }
        if (carcontrol_ != null)
        {
            Com.transform.position = carcontrol_.transform.position;
            Com.transform.rotation = carcontrol_.transform.rotation;
            // CarControl sits on the "Meshes" child, so the whole car is removed by destroying its
            // parent.
            GameObject.Destroy(carcontrol_.transform.parent.gameObject);

        }
        carcontrol_ = (Com.transform.Find("Meshes")).gameObject.AddComponent<CarControl>();
        carcontrol_.SetData(cd);
        carcontrol_.StartRun(true);
        carcamera_.SetPlayer(carcontrol_, Follownormal);

        ExcelCarConfig.CarConfig cdcon = mCarConfig.GetCarConfig(mid);
        if (cdcon != null)
        {
            GameObject Fx = Instantiate(Resources.Load("Effect/" + cdcon.e_car_b_name)) as GameObject;
            if (Fx != null)
            {
                Fx.transform.SetParent(carcontrol_.transform);
                Fx.transform.localPosition = Vector3.zero;
                Fx.transform.localRotation = carcontrol_.transform.localRotation;
            }
        }
    }
    public void CarDataChanged()
    {
        // Each dropdown option's text must be a plain integer car id, or int.Parse throws.
        mid = int.Parse(dropdownlist.options[dropdownlist.value].text);
        RestCar();
    }

    /// <summary>
    /// Reloads the car data table and applies it to the current car; a car must already be spawned.
    /// </summary>
    public void ResetData()
    {
        mCarDatas = new ExcelCarData();
        CarData cd = mCarDatas.GetCarData(mid);
        carcontrol_.SetData(cd);
    }
}
