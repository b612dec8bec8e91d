// Stand-in for LitEngine's update lists (UpdateSpace, GameUpdateManager): only what the game's code calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using LitEngine.UpdateSpace;

namespace LitEngine.UpdateSpace
{
    public abstract class UpdateBase
    {
        float mMaxTime, mTimer;

        /// <summary>Seconds between calls (unscaled time, so a paused game still ticks); 0 = every frame.</summary>
        public float MaxTime { set { mMaxTime = value; } }

        protected abstract void Run();

        internal void Tick()
        {
            if (mMaxTime > 0)
            {
                mTimer += Time.unscaledDeltaTime;
                if (mTimer < mMaxTime) return;
                mTimer -= mMaxTime;
            }
            Run();
        }
    }

    public class UpdateObject : UpdateBase
    {
        readonly Action mAction;

        public UpdateObject(string _key, Action _action) { mAction = _action; }

        public List<UpdateBase> Owner { get; set; }

        public void RegToOwner() { if (Owner != null && !Owner.Contains(this)) Owner.Add(this); }
        public void UnRegToOwner() { Owner?.Remove(this); }

        protected override void Run() => mAction?.Invoke();
    }
}

namespace LitEngine
{
    /// <summary>Update/FixedUpdate/LateUpdate lists run by a hidden MonoBehaviour kept across scenes.</summary>
    public class GameUpdateManager
    {
        static GameUpdateManager sInstance;
        static UpdateRunner sRunner;

        public List<UpdateBase> UpdateList { get; } = new List<UpdateBase>();
        public List<UpdateBase> FixedUpdateList { get; } = new List<UpdateBase>();
        public List<UpdateBase> LateUpdateList { get; } = new List<UpdateBase>();

        public static GameUpdateManager Instance
        {
            get
            {
                if (sRunner == null)
                {
                    // A new frame loop (first use, or after every object was destroyed) starts with empty lists.
                    sInstance = new GameUpdateManager();
                    sLater.Clear();
                    GameObject go = new GameObject("GameUpdateManager");
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    sRunner = go.AddComponent<UpdateRunner>();
                }
                return sInstance;
            }
        }

        public static void RegUpdate(UpdateBase _act)
        {
            if (!Instance.UpdateList.Contains(_act)) Instance.UpdateList.Add(_act);
            if (_act is UpdateObject o) o.Owner = Instance.UpdateList;
        }

        internal static void Run(List<UpdateBase> _list)
        {
            foreach (UpdateBase u in _list.ToArray())
                if (_list.Contains(u)) u.Tick();
        }

        // Calls queued for a later frame (asynchronous loads).
        static readonly List<(int, Action)> sLater = new List<(int, Action)>();

        internal static void Later(Action _call) { _ = Instance; sLater.Add((Time.frameCount, _call)); }

        internal static void RunLater()
        {
            foreach (var c in sLater.FindAll(x => x.Item1 < Time.frameCount)) { sLater.Remove(c); c.Item2(); }
        }
    }

    class UpdateRunner : MonoBehaviour
    {
        void Update() { GameUpdateManager.RunLater(); GameUpdateManager.Run(GameUpdateManager.Instance.UpdateList); }
        void FixedUpdate() => GameUpdateManager.Run(GameUpdateManager.Instance.FixedUpdateList);
        void LateUpdate() => GameUpdateManager.Run(GameUpdateManager.Instance.LateUpdateList);
    }
}
