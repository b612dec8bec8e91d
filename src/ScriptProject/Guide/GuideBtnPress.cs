/*
 * Guide step that clones each comma-separated target onto the mask, hides the originals, and lets
 * time run only while every clone is held down. A TaskWaitCall started in Show calls WaitEndCall
 * after guideData.maxtime, which ends the guide. Pointer down and up events on each clone reach
 * BtnDown and BtnUp through BtnPressObject, which track press state and switch time and mask
 * color. On Dispose each clone replaces its target, taking its parent, place and name, and the
 * target is destroyed.
 */
using System.Collections.Generic;
using ScriptProject.Config;
using UnityEngine;
using UnityEngine.EventSystems;
using ScriptProject.Task;


    namespace ScriptProject.Guide
    {

    /// <summary>
    /// 遮罩镂空显示按钮，全部按住时恢复时间，超时后引导结束. Target按钮名称用逗号分隔
    /// </summary>
    public class GuideBtnPress : GuideView
    {
        /// <summary>
        /// Wraps one cloned button with its press state, the original it copies, its effect icon
        /// and the trigger entries it added.
        /// </summary>
        public class BtnPressObject
        {
            public bool isPress { get; private set; }
            public RectTransform rectTransform;
            public GameObject gameObject;
            public Transform transform;
            public GameObject targetObj;
            public GameObject iconObj;
            List<EventTrigger.Entry> eventList = new List<EventTrigger.Entry>();

            public BtnPressObject(GameObject _object)
            {
                gameObject = _object;
                transform = gameObject.transform;
                rectTransform = transform as RectTransform;
            }

            public void AddEventTrigger(EventTriggerType _type, System.Action<BtnPressObject> _call)
            {
                // The clone, and so the target, must carry an EventTrigger component; entries are
                // remembered so CopyToTarget can remove exactly these.
                EventTrigger UITrigger = transform.GetComponent<EventTrigger>();
                EventTrigger.Entry e = new EventTrigger.Entry();
                e.eventID = _type;
                e.callback.AddListener(tdata =>
                {
                    _call(this);
                });
                UITrigger.triggers.Add(e);
                eventList.Add(e);
            }

            public void BtnDown()
            {
                isPress = true;
                if (iconObj != null) iconObj.SetActive(false);
            }

            public void BtnUp()
            {
                isPress = false;
                if (iconObj != null) iconObj.SetActive(true);
            }


            public void CopyToTarget()
            {
                transform.SetParent(targetObj.transform.parent, true);
                rectTransform.position = targetObj.transform.position;
                transform.rotation = targetObj.transform.rotation;
                transform.localScale = targetObj.transform.localScale;
                rectTransform.anchoredPosition = (targetObj.transform as RectTransform).anchoredPosition;
                EventTrigger UITrigger = transform.GetComponent<EventTrigger>();
                int count = eventList.Count;
                for (int i = 0; i < count; i++)
                {
                    // Only the entries this object added are removed, so any triggers the target
                    // already had stay.
                    UITrigger.triggers.Remove(eventList[i]);
                }

                // Taking the target's name and sibling index lets the clone stand in for the
                // original in lookups by name and in sibling order.
                gameObject.name = targetObj.name;
                transform.SetSiblingIndex(targetObj.transform.GetSiblingIndex());
                // The icon is a child of the clone, so it is removed before the clone takes the
                // target's place.
                if(iconObj!=null)UnityEngine.GameObject.Destroy(iconObj);
                GameObject.Destroy(targetObj.gameObject);
            }
        }

        BtnPressObject[] btns;

        public GuideBtnPress(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
        }

        public override void Show()
        {
            base.Show();

            InitBtn();

            // The empty key is passed through to WaitEndCall, which ignores it.
            new TaskWaitCall(guideData.maxtime, string.Empty, WaitEndCall).Start(this);
        }

        protected virtual void InitBtn()
        {
            UiParent.mask.SetActive(true);
            // Names are split on commas without trimming, so spaces become part of a name; btns
            // keeps one slot per name, null where no target is found.
            string[] btnsName = guideData.targetName.Split(',');
            btns = new BtnPressObject [btnsName.Length] ;

            for (int i = 0; i < btnsName.Length; i++)
            {
                
                GameObject targetObject = GameObject.Find(btnsName[i]);
                if (targetObject == null)
                {
                    DLog.LogError("未能找到引导按钮. targetName = " + btnsName[i]);
                    continue;
                }

                GameObject btnObject = GameObject.Instantiate(targetObject);
                btnObject.name = i.ToString();
                RectTransform duplicateBtnTransform = btnObject.transform as RectTransform;
                
                duplicateBtnTransform.SetParent(UiParent.mask.transform, true);
                duplicateBtnTransform.anchoredPosition = (targetObject.transform as RectTransform).anchoredPosition;
                duplicateBtnTransform.localScale = targetObject.transform.localScale;
                btns[i] = new BtnPressObject(btnObject);
                btns[i].targetObj = targetObject;
                btns[i].iconObj= InitEffect(duplicateBtnTransform);
                btns[i].AddEventTrigger(EventTriggerType.PointerDown,BtnDown);
                btns[i].AddEventTrigger(EventTriggerType.PointerUp, BtnUp);

                // The original is hidden so only the clone on the mask takes input; CopyToTarget
                // later destroys it.
                targetObject.SetActive(false);
            }

        }

        /// <summary>
        /// Null slots are skipped, so with no target found this returns true; e.g. with two buttons
        /// and one held it returns false, and holding both returns true.
        /// </summary>
        protected bool IsPressed()
        {
            int count = btns.Length;
            for (int i = 0; i < count; i++)
            {
                if (btns[i] == null) continue;
                if (!btns[i].isPress) return false;
            }
            return true;
        }

        protected void BtnDown(BtnPressObject _sender)
        {
            _sender.BtnDown();
            if (IsPressed()) Resume();
        }

        protected void BtnUp(BtnPressObject _sender)
        {
            _sender.BtnUp();
            // Releasing any one button pauses again, even while others stay held.
            Pause();
        }

        protected override void Pause()
        {
            base.Pause();
            // Paused time shows the normal mask color, and running time clears it.
            UiParent.ReSetMaskColor();
        }

        protected override void Resume()
        {
            base.Resume();
            UiParent.SetMaskColor(Color.clear);
        }

        protected void WaitEndCall(string _key)
        {
            endCall();
        }

        public override void Dispose()
        {
            // btns is assigned in InitBtn, so this relies on Show having run.
            int count = btns.Length;
            for (int i = 0; i < count; i++)
            {
                if (btns[i] == null) continue;
                btns[i].CopyToTarget();
            }

            base.Dispose();
        }
    }
}
