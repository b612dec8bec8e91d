// The start program: plays the part of the Unity player, which does not run here, and no more.
// It sets the data folder, creates the first scene's object with StartApp (or, with --carscene,
// the objects of the car test scene), runs the frame loop and reads typed commands, the way a
// player acts.
using System;
using System.IO;
using System.Linq;
using System.Text;
using LitEngine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class GameHost
{
    public const string Help = "commands: click PATH | down PATH | up PATH | key NAME | keyup NAME | pick PATH N | wait SECONDS | screen | pause | resume | quit";

    /// <summary>
    /// Starts the game as Unity would: a fresh frame loop, the data folder set, then the first
    /// scene's objects. _carScene plays the debug car test scene instead of the game.
    /// </summary>
    public static void Start(string _dataDir, bool _carScene = false)
    {
        // Each Unity start is a new process: what an earlier start in this process left behind goes.
        Simulation.Reset();
        typeof(AppMain).GetProperty("Main").SetValue(null, null);
        AppMain.TimeScale = 1;
        foreach (System.Reflection.FieldInfo f in typeof(ScriptProject.Player.PlayerData).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
        {
            f.SetValue(null, null);
        }
        Application.persistentDataPath = Path.GetFullPath(_dataDir);
        LitEngine.Data.DataBase.Reload();
        if (!_carScene)
        {
            new GameObject("StartApp").AddComponent<StartApp>();
        }
        else
        {
            TestScript test = new GameObject("TestScript").AddComponent<TestScript>();
            GameObject cam = new GameObject("CarCamera");
            cam.AddComponent<UnityEngine.Camera>();
            test.carcamera_ = cam.AddComponent<CarCamera>();
            GameObject ui = new GameObject("carscene");
            test.dropdownlist = new GameObject("cars").AddComponent<Dropdown>();
            test.dropdownlist.transform.SetParent(ui.transform, false);
            foreach (int id in new ExcelCarData().Keys)
            {
                test.dropdownlist.options.Add(new Dropdown.OptionData(id.ToString()));
            }
            test.dropdownlist.onValueChanged.AddListener(_v => test.CarDataChanged());
            Button reset = new GameObject("resetdata").AddComponent<Button>();
            reset.transform.SetParent(ui.transform, false);
            reset.onClick.AddListener(test.ResetData);
        }
        Simulation.Step();
    }

    public static void Wait(float _seconds)
    {
        for (float t = 0; t < _seconds; t += Simulation.FrameTime)
        {
            Simulation.Step();
        }
    }

    /// <summary>
    /// Finds an active object by its path from a shown root: "uimain.prefab/matchbtn".
    /// </summary>
    public static GameObject Find(string _path)
    {
        foreach (GameObject root in Roots())
        {
            if (root.activeInHierarchy && (_path == root.name || _path.StartsWith(root.name + "/")))
            {
                Transform t = _path == root.name ? root.transform : root.transform.Find(_path.Substring(root.name.Length + 1));
                if (t != null && t.gameObject.activeInHierarchy)
                {
                    return t.gameObject;
                }
            }
        }
        throw new ArgumentException("no shown object at " + _path);
    }

    /// <summary>
    /// The views under the UI root and the other scene roots.
    /// </summary>
    static GameObject[] Roots()
    {
        return Simulation.AllRoots.SelectMany(_r => _r.name == "UIRoot" ? _r.transform.Cast<Transform>().Select(_t => _t.gameObject) : new[] { _r }).ToArray();
    }

    /// <summary>
    /// Runs one typed command and returns what it prints.
    /// </summary>
    public static string Exec(string _line)
    {
        string[] words = _line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return string.Empty;
        }
        string arg = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "click":
                GameObject go = Find(arg);
                Toggle toggle = go.GetComponent<Toggle>();
                if (toggle != null)
                {
                    toggle.isOn = !toggle.isOn;
                }
                Button button = go.GetComponent<Button>();
                if (button != null)
                {
                    button.onClick.Invoke();
                }
                break;
            case "down":
            case "up":
                EventTriggerType type = words[0] == "down" ? EventTriggerType.PointerDown : EventTriggerType.PointerUp;
                foreach (EventTrigger.Entry entry in Find(arg).GetComponent<EventTrigger>().triggers.Where(_e => _e.eventID == type))
                {
                    entry.callback.Invoke(new PointerEventData());
                }
                break;
            case "key":
                Simulation.PressKey(Enum.Parse<KeyCode>(arg, true));
                break;
            case "keyup":
                Simulation.ReleaseKey(Enum.Parse<KeyCode>(arg, true));
                break;
            case "pick":
                Find(arg).GetComponent<Dropdown>().value = int.Parse(words[2]);
                break;
            case "wait":
                Wait(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "screen":
                return Screen();
            case "quit":
                Simulation.SendMessageToAll("OnApplicationQuit");
                break;
            case "pause":
            case "resume":
                Simulation.SendMessageToAll("OnApplicationPause", words[0] == "pause");
                break;
            default:
                return Help + Environment.NewLine;
        }
        Simulation.Step();
        return string.Empty;
    }

    /// <summary>
    /// The shown views' active objects with their texts, toggle and dropdown values, and the
    /// music playing with its volume.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject root in Roots().Where(_r => _r.activeInHierarchy && (_r.GetComponent<LitEngine.ScriptInterface.UIInterface>() != null || _r.name == "carscene")))
        {
            Print(root.transform, root.name, sb);
        }
        foreach (GameObject car in Roots().Where(_r => _r.activeInHierarchy && _r.GetComponentInChildren<Rigidbody>() != null))
        {
            sb.AppendLine(car.name + " at " + car.GetComponentInChildren<Rigidbody>().transform.position);
        }
        AudioSource music = PlayAudioManager.MusicSource;
        sb.AppendLine("music: " + (music != null && music.isPlaying ? music.clip.name : "none") + " volume " + PlayAudioManager.Volume);
        return sb.ToString();
    }

    static void Print(Transform _t, string _path, StringBuilder _sb)
    {
        string line = _path;
        Text text = _t.GetComponent<Text>();
        if (text != null && !string.IsNullOrEmpty(text.text))
        {
            line += " \"" + text.text + "\"";
        }
        Toggle toggle = _t.GetComponent<Toggle>();
        if (toggle != null)
        {
            line += toggle.isOn ? " [on]" : " [off]";
        }
        Dropdown drop = _t.GetComponent<Dropdown>();
        if (drop != null)
        {
            line += " <" + string.Join(",", drop.options.Select(_o => _o.text)) + "> = " + drop.value;
        }
        _sb.AppendLine(line);
        foreach (Transform child in _t)
        {
            if (child.gameObject.activeSelf)
            {
                Print(child, _path + "/" + child.name, _sb);
            }
        }
    }
}
