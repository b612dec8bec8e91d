// Stand-in for LitEngine's LoaderManager: assets are plain files in one folder (res/); views (*.prefab) are text files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitEngine.ScriptInterface;

namespace LitEngine
{
    public static class LoaderManager
    {
        /// <summary>The asset folder.</summary>
        public static string ResPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "res");

        static readonly Dictionary<string, UnityEngine.Object> sAssets = new Dictionary<string, UnityEngine.Object>();
        static GameObject sHolder;

        static LoaderManager()
        {
            Resources.Provider = (p, t) => LoadAsset(p + ".prefab");
        }

        public static byte[] LoadConfigFile(string _filename)
        {
            string path = Path.Combine(ResPath, _filename);
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>A view as a GameObject (like a prefab: it never wakes, Instantiate gives a live copy), a blank AudioClip, the mixer; null when absent.</summary>
        public static UnityEngine.Object LoadAsset(string _AssetsName)
        {
            if (sAssets.TryGetValue(_AssetsName, out UnityEngine.Object o) && o != null) return o;
            string path = Path.Combine(ResPath, _AssetsName), name = Path.GetFileNameWithoutExtension(_AssetsName);
            if (!File.Exists(path)) return null;
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".prefab": o = BuildView(path); break;
                case ".wav": case ".ogg": o = New<AudioClip>(name); break;
                case ".mixer": o = new AudioMixer(File.ReadAllLines(path).Select(l => l.Trim()).Where(l => l.Length > 0).ToArray()) { name = name }; break;
                default: return null;
            }
            return sAssets[_AssetsName] = o;
        }

        public static void ReleaseAsset(string _key) => sAssets.Remove(_key);

        public static void LoadAssetAsync(string _key, string _AssetsName, Action<string, object> _callback) =>
            GameUpdateManager.Later(() => _callback?.Invoke(_key, LoadAsset(_AssetsName)));

        /// <summary>Engine scenes are not written: loading one does nothing.</summary>
        public static bool LoadScene(string _scenename)
        {
            return true;
        }

        public static bool LoadSceneAsync(string _scenename, Action _FinishdCall)
        {
            GameUpdateManager.Later(() => _FinishdCall?.Invoke());
            return true;
        }

        static T New<T>(string _name) where T : UnityEngine.Object
        {
            T o = (T)Activator.CreateInstance(typeof(T), true);
            o.name = _name;
            return o;
        }

        /// <summary>The object at t as a field of type _type wants it: GameObject, Transform or one of its components.</summary>
        internal static object Ref(Transform _t, Type _type)
        {
            if (_t == null) return null;
            if (_type == typeof(GameObject)) return _t.gameObject;
            if (_type.IsInstanceOfType(_t)) return _t;
            return typeof(Component).IsAssignableFrom(_type) ? _t.GetComponent(_type) : null;
        }

        #region views
        static readonly string[] sSpaces = { "", "UnityEngine.", "UnityEngine.UI.", "UnityEngine.EventSystems.", "LitEngine.ScriptInterface." };

        static Type ViewType(string _name) =>
            sSpaces.Select(s => GameCore.FindType(s + _name)).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t))
            ?? throw new ArgumentException("view: unknown component " + _name);

        /// <summary>Builds a view under a hidden inactive holder, so the view itself never wakes.</summary>
        static GameObject BuildView(string _path)
        {
            if (sHolder == null)
            {
                sHolder = new GameObject("LitEngine.Assets");
                sHolder.SetActive(false);
                UnityEngine.Object.DontDestroyOnLoad(sHolder);
            }
            List<GameObject> stack = new List<GameObject>();
            List<Action> late = new List<Action>();
            foreach (string line in File.ReadAllLines(_path))
            {
                string text = line.Trim();
                if (text.Length == 0) continue;
                int depth = line.Length - line.TrimStart(' ').Length;
                string[] specs = text.Split(" | ");
                GameObject go = new GameObject(specs[0].Trim());
                go.transform.SetParent(depth == 0 ? sHolder.transform : stack[depth - 1].transform, false);
                stack.RemoveRange(depth, stack.Count - depth);
                stack.Add(go);
                foreach (string spec in specs.Skip(1)) AddSpec(go, spec.Trim(), stack[0], late);
            }
            late.ForEach(a => a());
            return stack[0];
        }

        static void AddSpec(GameObject _go, string _spec, GameObject _root, List<Action> _late)
        {
            int c = _spec.IndexOf(':');
            string key = c < 0 ? _spec : _spec.Substring(0, c), arg = c < 0 ? null : _spec.Substring(c + 1);
            Transform tr = _go.transform;
            switch (key)
            {
                case "@off": _go.SetActive(false); return;
                case "@pos": tr.localPosition = Helper.Vector3Format(arg); return;
            }
            Type type = ViewType(key);
            Component comp = type.IsInstanceOfType(tr) ? tr : _go.AddComponent(type);
            if (arg == null) return;
            switch (comp)
            {
                case BehaviourInterfaceBase x: x.mClass = arg.Trim(); break;
                case Button _: _go.AddComponent<ViewCall>().mSpec = arg; break;
                case EventTrigger _: _go.AddComponent<ViewCall>().mSpec = "=" + arg; break;
                case Text x: x.text = arg; break;
                case Toggle x: x.isOn = arg.Trim() == "on"; break;
                case SphereCollider x: x.radius = Number(arg); break;
                case SpriteArray x: x.mSprites.AddRange(arg.Split(',').Select(n => New<Sprite>(n.Trim()))); break;
                default:
                    foreach (string[] kv in arg.Split(';').Select(p => p.Split('=', 2)))
                    {
                        FieldInfo f = type.GetField(kv[0].Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                            ?? throw new ArgumentException("view: " + key + " has no field " + kv[0]);
                        string v = kv[1].Trim();
                        _late.Add(() => f.SetValue(comp, Ref(_root.transform.Find(v.Substring(1)), f.FieldType)));
                    }
                    break;
            }
        }

        static float Number(string _s) => float.Parse(_s, CultureInfo.InvariantCulture);
        #endregion
    }

    /// <summary>
    /// A view's persistent listener: when the copy of the view wakes, it adds it to this object's Button
    /// ("Method[,param]") or EventTrigger ("=PointerDown=Method,param;PointerUp=..."); it calls the method
    /// on the script of the nearest UIInterface at or above this object. A clone of a live button keeps the
    /// listeners it copied (they still call the original view's script, as in Unity) and adds none.
    /// </summary>
    class ViewCall : MonoBehaviour
    {
        [SerializeField] internal string mSpec;
        [SerializeField] bool mDone;

        void Awake()
        {
            if (mDone) return;
            mDone = true;
            if (!mSpec.StartsWith("="))
            {
                GetComponent<Button>().onClick.AddPersistentListener(Caller(mSpec));
                return;
            }
            foreach (string[] kv in mSpec.Substring(1).Split(';').Select(p => p.Split('=', 2)))
            {
                EventTrigger.Entry e = new EventTrigger.Entry { eventID = Enum.Parse<EventTriggerType>(kv[0].Trim()) };
                e.callback.AddPersistentListener(Caller(kv[1]));
                GetComponent<EventTrigger>().triggers.Add(e);
            }
        }

        Action Caller(string _call)
        {
            string[] mp = _call.Split(',', 2);
            return () =>
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    UIInterface ui = t.GetComponent<UIInterface>();
                    if (ui == null) continue;
                    if (mp.Length > 1) ui.CallScriptFunctionByNameParams(mp[0].Trim(), mp[1].Trim());
                    else ui.CallScriptFunctionByName(mp[0].Trim());
                    return;
                }
                DLog.LogError(name + ": no UIInterface above for " + _call);
            };
        }
    }
}
