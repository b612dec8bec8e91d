/*
 * Test MonoBehaviour for trying cars. Awake sets up file logging, quality level 2 and a 60 fps
 * target, boots the C# script core and gets the AppMain script object, and Start loads the car
 * data and config tables. Choosing a dropdown option parses its text as a car id and respawns that
 * car. The new car keeps the previous car's pose, gets CarControl on its Meshes child, is handed
 * to the camera and receives the configured effect.
 */
using LitEngine;
using ScriptProject;
using ScriptProject.Car;
using CarSpace;
using ScriptProject.Player;
using ScriptProject.Quest;
using ScriptProject.State;
using UnityEngine;
using UnityEngine.UI;

public class TestScript : MonoBehaviour
{

    public CarCamera carcamera_;
    public Dropdown dropdownlist;
    CarControl mCarControl;
    ExcelCarData mCarDatas;
    ExcelCarConfig mCarConfig;
    int mCarId;
    public CarCameraSpace.CamerFollowType Follownormal = CarCameraSpace.CamerFollowType.kfollownormal;
    object mScriptMain;
    void Awake()
    {
        LogToFile.InitLogCallback();
        LogToFile.AddSaveToFileLogType(LogType.Log);
        QualitySettings.SetQualityLevel(2);
        Application.targetFrameRate = 60;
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
        CarSpace.CarData carData = mCarDatas.GetCarData(mCarId);
        // Car id 3 loads the prefab at Resources path Car/p_car_3.
        GameObject car = Instantiate(Resources.Load("Car/p_car_" + mCarId)) as GameObject;
        if (car == null)
        {
            return;
        }
        if (mCarControl != null)
        {
            car.transform.position = mCarControl.transform.position;
            car.transform.rotation = mCarControl.transform.rotation;
            // CarControl sits on the Meshes child, so its parent is the previous car's root
            // object, which is destroyed whole.
            GameObject.Destroy(mCarControl.transform.parent.gameObject);

        }
        mCarControl = (car.transform.Find("Meshes")).gameObject.AddComponent<CarControl>();
        mCarControl.SetData(carData);
        mCarControl.StartRun(true);
        carcamera_.SetPlayer(mCarControl, Follownormal);

        ExcelCarConfig.CarConfig carConfig = mCarConfig.GetCarConfig(mCarId);
        if (carConfig != null)
        {
            GameObject effect = Instantiate(Resources.Load("Effect/" + carConfig.e_car_b_name)) as GameObject;
            if (effect != null)
            {
                effect.transform.SetParent(mCarControl.transform);
                effect.transform.localPosition = Vector3.zero;
                effect.transform.localRotation = mCarControl.transform.localRotation;
            }
        }
    }
    public void CarDataChanged()
    {
        // The option text must be a whole number, or int.Parse throws FormatException.
        mCarId = int.Parse(dropdownlist.options[dropdownlist.value].text);
        RestCar();
    }

    public void ResetData()
    {
        mCarDatas = new ExcelCarData();
        // Needs a car spawned first, since mCarControl is null until RestCar succeeds.
        mCarControl.SetData(mCarDatas.GetCarData(mCarId));
    }
}
