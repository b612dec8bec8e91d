// Stand-in for LitEngine.ScriptInterface (MonoBehaviours that host a plain script object): only what the game's code calls.
using System;
using System.Reflection;
using UnityEngine;

namespace LitEngine.ScriptInterface
{
    /// <summary>
    /// Creates its script object by class name with the constructor taking this interface, and forwards Unity's
    /// messages to the script's methods of the same name (private ones too).
    /// </summary>
    public class BehaviourInterfaceBase : MonoBehaviour
    {
        // Class named by a view; the script is created when the copy of the view wakes (a view asset never wakes).
        [SerializeField] internal string mClass;
        object mScript;
        bool mAwoken, mEnabled;

        public object ScriptObject
        {
            get
            {
                if (mScript == null && !string.IsNullOrEmpty(mClass)) CreateScript(mClass);
                return mScript;
            }
        }

        /// <summary>Creates the script; when this interface is already awake, the script gets Awake (and OnEnable) at once.</summary>
        public void InitScript(string _class)
        {
            CreateScript(_class);
            if (!mAwoken) return;
            Forward("Awake");
            if (mEnabled) Forward("OnEnable");
        }

        protected virtual void CreateScript(string _class)
        {
            mClass = _class;
            mScript = GameCore.CreateScript(_class, this);
        }

        public void CallScriptFunctionByName(string _FunctionName) => CallScriptFunctionByNameParams(_FunctionName);

        public void CallScriptFunctionByNameParams(string _FunctionName, params object[] _prams)
        {
            if (!GameCore.Call(ScriptObject, _FunctionName, _prams ?? new object[0]))
                DLog.LogError(name + ": no script method " + _FunctionName + "(" + (_prams?.Length ?? 0) + " args) in " + mClass);
        }

        protected void Forward(string _name, params object[] _args) => GameCore.Call(mScript, _name, _args);

        protected virtual void Awake()
        {
            mAwoken = true;
            if (ScriptObject != null) Forward("Awake");
        }

        protected virtual void OnEnable() { mEnabled = true; Forward("OnEnable"); }
        protected virtual void OnDisable() { mEnabled = false; Forward("OnDisable"); }
        protected virtual void Start() => Forward("Start");
        protected virtual void Update() => Forward("Update");
        protected virtual void FixedUpdate() => Forward("FixedUpdate");
        protected virtual void LateUpdate() => Forward("LateUpdate");
        protected virtual void OnDestroy() => Forward("OnDestroy");
    }

    /// <summary>Screen interface: SetActive shows or hides the view, then tells the script the (absent) animation ended.</summary>
    public class UIInterface : BehaviourInterfaceBase
    {
        float mInterval, mTimer;

        public void SetActive(bool _active)
        {
            gameObject.SetActive(_active);
            Forward(_active ? "OnShowAnimationEnd" : "OnHideAnimationEnd");
        }

        /// <summary>Update is forwarded once per _interval seconds.</summary>
        public void SetUpdateInterval(float _interval) { mInterval = _interval; mTimer = 0; }

        protected override void Update()
        {
            if (mInterval > 0)
            {
                mTimer += Time.deltaTime;
                if (mTimer < mInterval) return;
                mTimer -= mInterval;
            }
            base.Update();
        }

        /// <summary>After creating the script, binds its empty public GameObject/Transform/Component fields to the first descendant of that name.</summary>
        protected override void CreateScript(string _class)
        {
            base.CreateScript(_class);
            object script = ScriptObject;
            foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(script) != null) continue;
                Transform t = FindDeep(transform, f.Name);
                object v = t == null ? null : LoaderManager.Ref(t, f.FieldType);
                if (v != null) f.SetValue(script, v);
            }
        }

        static Transform FindDeep(Transform _parent, string _name)
        {
            foreach (Transform c in _parent)
            {
                if (c.name == _name) return c;
                Transform r = FindDeep(c, _name);
                if (r != null) return r;
            }
            return null;
        }
    }

    /// <summary>Hosts a script that receives the physics body's collisions.</summary>
    public class ScriptInterfaceCollision : BehaviourInterfaceBase
    {
        Collider mAptCol;
        public Collider AptCol { set { mAptCol = value; } }

        protected void OnCollisionEnter(Collision _collision) => Forward("OnCollisionEnter", _collision);
    }
}
