/*
 * Guide step that clones a named button onto the mask layer, over the original's position and
 * scale, and ends the guide when the clone is clicked. Show runs GuideView.Show for the time
 * scale, then InitBtn, then attaches BtnClick. Dispose destroys the clone.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 遮罩镂空显示按钮，按钮点击后引导结束.复制的按钮上的监听事件没有复制. Target按钮必须设置名称
    /// </summary>
    public class GuideBtnHaveClick:GuideView
    {
        protected RectTransform btnObject;
        protected Button btnComponent;

        public GuideBtnHaveClick(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall):base(ui,newData,newEndCall)
        {
        }

        /// <summary>
        /// InitBtn must run first because it assigns btnComponent; it stays null when the target is
        /// not found.
        /// </summary>
        public override void Show()
        {
            base.Show();
            InitBtn();
            if (btnComponent != null)
                btnComponent.onClick.AddListener(BtnClick);
        }

        protected virtual void InitBtn()
        {
            UiParent.mask.SetActive(true);
            // GameObject.Find returns only active objects, so the target must be active when Show
            // runs.
            GameObject targetObject = GameObject.Find(guideData.targetName);
            if (targetObject == null)
            {
                DLog.LogError("未能找到引导按钮. targetName = " + guideData.targetName);
                return;
            }

            btnObject = GameObject.Instantiate(targetObject).transform as RectTransform;
            // The clone keeps its world transform on reparenting, then takes the target's
            // anchoredPosition and localScale so it overlays the original.
            btnObject.SetParent(UiParent.mask.transform, true);
            btnObject.anchoredPosition = (targetObject.transform as RectTransform).anchoredPosition;
            btnObject.localScale = targetObject.transform.localScale;
            InitEffect(btnObject);
            btnComponent = btnObject.GetComponent<Button>();
        }

        protected virtual void BtnClick()
        {
            // endCall runs first; removing the runtime listeners afterwards keeps later clicks
            // from calling it again.
            endCall();
            btnComponent.onClick.RemoveAllListeners();
        }

        public override void Dispose()
        {
            if (btnObject != null)
                GameObject.Destroy(btnObject.gameObject);
            base.Dispose();
        }
    }
}
