// Stand-in for Unity's UnityEvent, UI components (UnityEngine.UI) and event triggers (UnityEngine.EventSystems): they hold values and call listeners.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public enum UnityEventCallState { Off = 0, EditorAndRuntime = 1, RuntimeOnly = 2 }

    /// <summary>Persistent listeners (set up by views) and runtime listeners; Invoke calls the enabled persistent ones, then the runtime ones.</summary>
    public abstract class UnityEventBase
    {
        sealed class Persistent { public Action Call; public UnityEventCallState State = UnityEventCallState.RuntimeOnly; }
        List<Persistent> mPersistent = new List<Persistent>();
        internal List<Delegate> mCalls = new List<Delegate>();

        /// <summary>Stand-in hook for the view loader: what Unity's serialized listeners would be.</summary>
        public void AddPersistentListener(Action call) => mPersistent.Add(new Persistent { Call = call });
        public int GetPersistentEventCount() => mPersistent.Count;
        public void SetPersistentListenerState(int index, UnityEventCallState state) => mPersistent[index].State = state;
        public void RemoveAllListeners() => mCalls.Clear();

        protected void InvokePersistent()
        {
            foreach (Persistent p in mPersistent.ToArray()) if (p.State != UnityEventCallState.Off) p.Call();
        }

        /// <summary>Copy for Instantiate: persistent listeners whose target was copied call the copy; runtime listeners are not copied.</summary>
        internal UnityEventBase CloneFor(Dictionary<object, object> map)
        {
            var e = (UnityEventBase)MemberwiseClone();
            e.mCalls = new List<Delegate>();
            e.mPersistent = mPersistent.ConvertAll(p => new Persistent
            {
                State = p.State,
                Call = p.Call.Target != null && map.TryGetValue(p.Call.Target, out object t) ? (Action)Delegate.CreateDelegate(typeof(Action), t, p.Call.Method) : p.Call
            });
            return e;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => mCalls.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction a in mCalls.ToArray()) a();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => mCalls.Add(call);

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (UnityAction<T0> a in mCalls.ToArray()) a(arg0);
        }
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4 }
    public class BaseEventData { }
    public class PointerEventData : BaseEventData { }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        /// <summary>
        /// Entries are only stored; nothing here fires them, while Unity's EventTrigger calls them
        /// on pointer events sent by the EventSystem.
        /// </summary>
        public List<Entry> triggers { get; set; } = new List<Entry>();
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1, 1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1;
    }

    public class RawImage : Graphic { }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : MonoBehaviour
    {
        public class ToggleEvent : Events.UnityEvent<bool> { }
        bool mIsOn = true;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        /// <summary>Setting a different value calls onValueChanged.</summary>
        public bool isOn
        {
            get => mIsOn;
            set { if (mIsOn == value) return; mIsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public OptionData(string text) { this.text = text; }
            public string text { get; set; }
        }

        public class DropdownEvent : Events.UnityEvent<int> { }
        int mValue;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>Clamped to the options; a different value calls onValueChanged.</summary>
        public int value
        {
            get => mValue;
            set
            {
                value = Mathf.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (mValue == value) return;
                mValue = value;
                onValueChanged.Invoke(value);
            }
        }

        public void ClearOptions() { options.Clear(); mValue = 0; }
        /// <summary>
        /// Empty body: no caption is redrawn, unlike Unity, which updates the shown caption from
        /// the current option.
        /// </summary>
        public void RefreshShownValue() { }
    }

    public class ScrollRect : MonoBehaviour
    {
        /// <summary>
        /// A stored value only; nothing scrolls, unlike Unity, which moves the content when this is
        /// set.
        /// </summary>
        public Vector2 normalizedPosition { get; set; }
        public float horizontalNormalizedPosition { get => normalizedPosition.x; set => normalizedPosition = new Vector2(value, normalizedPosition.y); }
    }
}
