// Stand-in for Unity's Object, GameObject and Component: scene graph, component messages, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool mDestroyed;
        [NonSerialized] string mName = "";

        public virtual string name { get => mName; set => mName = value; }

        /// <summary>Destroyed objects compare equal to null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.mDestroyed, bn = (object)b == null || b.mDestroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && this == null;
        public override string ToString() => $"{name} ({GetType().Name})";

        public static void Destroy(Object obj)
        {
            if (obj != null && !Simulation.sPendingDestroy.Contains(obj)) Simulation.sPendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null) obj.DestroyNow();
        }

        internal virtual void DestroyNow() => mDestroyed = true;

        /// <summary>
        /// The body is empty here; Unity moves the root object into a scene that is kept across
        /// scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        /// <summary>Copies a GameObject tree (or the tree of a component, returning the copied component) or a plain asset.</summary>
        public static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject root = CloneTree(src, null, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs) Cloner.CopyFields(s, d, map);
            if (root.activeInHierarchy) GameObject.Propagate(root, true);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(parent, src.name, src.transform.GetType()) { layer = src.layer, tag = src.tag };
            g.mActive = src.mActive;
            map[src] = g;
            foreach (Component c in src.mComps)
            {
                Component d = c is Transform ? g.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) g.Attach(d);
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (Transform ch in src.transform.mChildren) CloneTree(ch.gameObject, g.transform, map, pairs);
            return g;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> mComps = new List<Component>();
        [NonSerialized] internal bool mActive = true, mDying;
        [NonSerialized] Transform mTransform;

        public GameObject(string name) : this(null, name, typeof(Transform)) { }

        internal GameObject(Transform parent, string name, Type transformType)
        {
            this.name = name;
            Attach((Transform)Activator.CreateInstance(transformType, true));
            if (parent == null) Simulation.sRoots.Add(this);
            else { transform.mParent = parent; parent.mChildren.Add(transform); }
        }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any int is accepted here; Unity only allows layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined in the project's
        /// tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool activeSelf => mActive;
        public bool activeInHierarchy => mActive && !mDestroyed && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (mActive == value || mDestroyed) return;
            bool was = activeInHierarchy;
            mActive = value;
            if (was != activeInHierarchy) Propagate(this, !was);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to the behaviours of g and its active children.</summary>
        internal static void Propagate(GameObject g, bool on)
        {
            if (g.activeInHierarchy != on) return;
            foreach (Component c in g.mComps.ToArray())
            {
                if (c is MonoBehaviour m && !m.mDestroyed && g.activeInHierarchy == on)
                {
                    if (on) m.Activate(); else m.Deactivate();
                }
            }
            foreach (Transform ch in g.transform.mChildren.ToArray())
            {
                if (ch.gameObject.mActive) Propagate(ch.gameObject, on);
            }
        }

        internal void Attach(Component c)
        {
            c.mGameObject = this;
            if (c is Transform t) { mTransform = t; mComps.Insert(0, t); return; }
            mComps.Add(c);
            if (c is MonoBehaviour m) Simulation.sBehaviours.Add(m);
            if (c is Rigidbody r) Simulation.sBodies.Add(r);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Runs Awake and OnEnable at once when the object is active, else when it first becomes active.</summary>
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) && !(transform is RectTransform)) return transform.ReplaceWith(new RectTransform());
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour m && activeInHierarchy) m.Activate();
            return c;
        }

        internal void ReplaceTransform(Transform t) { mComps.Remove(mTransform); Attach(t); }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => mComps.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.mDestroyed);
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject g, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !g.activeInHierarchy) return;
            foreach (Component c in g.mComps) if (c is T t && !c.mDestroyed) list.Add(t);
            foreach (Transform ch in g.transform.mChildren) Collect(ch.gameObject, includeInactive, list);
        }

        /// <summary>Finds an active object by name, or by path "a/b" ("/a/b" from a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/', 2);
            bool fromRoot = name.StartsWith("/");
            if (fromRoot) parts = name.Substring(1).Split('/', 2);
            foreach (GameObject r in Simulation.sRoots.ToArray())
            {
                Transform hit = FindIn(r.transform, parts, fromRoot);
                if (hit != null) return hit.gameObject;
            }
            return null;
        }

        static Transform FindIn(Transform t, string[] parts, bool onlyHere)
        {
            if (!t.gameObject.activeInHierarchy) return null;
            if (t.name == parts[0])
            {
                Transform hit = parts.Length == 1 ? t : t.Find(parts[1]);
                if (hit != null && hit.gameObject.activeInHierarchy) return hit;
            }
            if (onlyHere) return null;
            foreach (Transform ch in t.mChildren)
            {
                Transform hit = FindIn(ch, parts, false);
                if (hit != null) return hit;
            }
            return null;
        }

        /// <summary>Sends OnDisable then OnDestroy below this object, detaches it and marks the whole tree destroyed.</summary>
        internal override void DestroyNow()
        {
            if (mDestroyed || mDying) return;
            mDying = true;
            MonoBehaviour[] all = GetComponentsInChildren<MonoBehaviour>(true);
            foreach (MonoBehaviour m in all) m.Deactivate();
            foreach (MonoBehaviour m in all) if (m.mAwoken && !m.mDestroyed) Simulation.Send(m, "OnDestroy");
            transform.Detach();
            MarkDestroyed(this);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.mDestroyed = true;
            foreach (Component c in g.mComps) c.mDestroyed = true;
            foreach (Transform ch in g.transform.mChildren) MarkDestroyed(ch.gameObject);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;

        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public override string name { get => mGameObject?.name; set => mGameObject.name = value; }
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public bool CompareTag(string tag) => mGameObject.CompareTag(tag);
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public Component GetComponent(Type type) => mGameObject.GetComponent(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);

        internal override void DestroyNow()
        {
            // Destroying a Transform is skipped silently here, while Unity logs an error saying
            // this is not allowed.
            if (mDestroyed || this is Transform) return;
            if (this is MonoBehaviour m)
            {
                m.Deactivate();
                if (m.mAwoken) Simulation.Send(m, "OnDestroy");
            }
            mDestroyed = true;
            mGameObject.mComps.Remove(this);
        }
    }

    public class MonoBehaviour : Component
    {
        [NonSerialized] internal bool mAwoken, mEnabledSent, mStarted;
        [NonSerialized] internal List<Coroutine> mRoutines = new List<Coroutine>();

        internal bool isActiveAndEnabled => mEnabledSent && !mDestroyed;

        internal void Activate()
        {
            if (!mAwoken) { mAwoken = true; Simulation.Send(this, "Awake"); }
            if (!mEnabledSent && !mDestroyed && gameObject.activeInHierarchy) { mEnabledSent = true; Simulation.Send(this, "OnEnable"); }
        }

        /// <summary>Leaving the active hierarchy also stops the coroutines.</summary>
        internal void Deactivate()
        {
            StopAllCoroutines();
            if (!mEnabledSent) return;
            mEnabledSent = false;
            Simulation.Send(this, "OnDisable");
        }

        /// <summary>Runs the routine up to its first yield now; it resumes after Update in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(routine);
            mRoutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine) => Stop(mRoutines.Find(c => c.mRoot == routine));
        public void StopCoroutine(Coroutine routine) => Stop(routine);
        public void StopAllCoroutines() { foreach (Coroutine c in mRoutines.ToArray()) Stop(c); }

        void Stop(Coroutine c)
        {
            if (c == null) return;
            c.mDone = true;
            mRoutines.Remove(c);
        }

        internal void RunCoroutines()
        {
            foreach (Coroutine c in mRoutines.ToArray())
            {
                if (!c.mDone && !mDestroyed) c.Step();
                if (c.mDone) mRoutines.Remove(c);
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly IEnumerator mRoot;
        readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal bool mDone;
        int mFrame;
        Coroutine mWaitFor;

        internal Coroutine(IEnumerator root) { mRoot = root; mStack.Push(root); }

        /// <summary>Supports yield null (next frame), a nested IEnumerator and a Coroutine (waits for its end).</summary>
        internal void Step()
        {
            if (Time.frameCount < mFrame || (mWaitFor != null && !mWaitFor.mDone)) return;
            mWaitFor = null;
            while (mStack.Count > 0)
            {
                IEnumerator top = mStack.Peek();
                if (!top.MoveNext()) { mStack.Pop(); continue; }
                object cur = top.Current;
                if (cur is IEnumerator e) { mStack.Push(e); continue; }
                // Any other yielded value, whatever its type, resumes on the next frame here.
                // Unity gives yield instructions such as WaitForSeconds their own wait.
                mFrame = Time.frameCount + 1;
                mWaitFor = cur as Coroutine;
                return;
            }
            mDone = true;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    /// <summary>Copies component fields the way Unity serialization does, pointing references into the copied tree at the copies.</summary>
    static class Cloner
    {
        static readonly Assembly sEngine = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> sFields = new Dictionary<Type, FieldInfo[]>();

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Map(f.GetValue(src), map));
        }

        /// <summary>Engine types copy every field; game types their public and [SerializeField] fields of serializable types.</summary>
        static FieldInfo[] Fields(Type t)
        {
            lock (sFields)
            {
                if (sFields.TryGetValue(t, out FieldInfo[] res)) return res;
                var list = new List<FieldInfo>();
                for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsDefined(typeof(NonSerializedAttribute))) continue;
                        if (b.Assembly == sEngine || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && Serializable(f.FieldType))) list.Add(f);
                    }
                }
                return sFields[t] = list.ToArray();
            }
        }

        static bool Serializable(Type t)
        {
            // Nested arrays and lists pass this check by recursion, whereas Unity does not
            // serialize an array or list whose element is itself an array or list.
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.Assembly == sEngine) return true;
            return t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            // A null field stays null here. Unity gives a field of a plain serializable class a
            // new instance instead of null.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum || v is Delegate) return v;
            if (map.TryGetValue(v, out object m)) return m;
            if (v is Object) return v;
            if (v is UnityEventBase e) return e.CloneFor(map);
            if (v is Array a)
            {
                Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in l) nl.Add(Map(o, map));
                return nl;
            }
            if (v.GetType().IsValueType && v.GetType().Assembly == sEngine) return v;
            Type t = v.GetType();
            // The copy keeps the value's actual runtime type. Unity serializes a plain class field
            // as its declared type, so a derived instance would come back as the base type.
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            // An object reached from two fields gets one shared copy here. Unity serializes plain
            // classes by value, so each field would get a copy of its own.
            map[v] = copy;
            CopyFields(v, copy, map);
            return copy;
        }
    }
}
