/*
 * Base class for one guide step shown through a UIGuide; it keeps the step's config, end callback
 * and parent UI, and subclasses override Show, SceneClick, Pause, Resume and Dispose. Show sets
 * AppMain.TimeScale to 0 or 1 according to isapusetime and resets the mask color. Dispose sets the
 * scale back to 1 when the step had paused it. InitEffect builds an effect holder under a
 * transform from every entry in resnames. GetView maps a config's guidetype to its subclass, and
 * IsSingle marks every type except effect as needing the single UIGuide window.
 */
using UnityEngine;

namespace ScriptProject.Guide
{
    public class GuideView: BaseObject
    {
        protected Config.GuideConfig.ConfigData guideData;
        protected System.Action endCall;
        protected UIGuide UiParent;
        protected Color maskSelfColor;

        public GuideView(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall)
        {
            UiParent = ui;
            guideData = newData;
            endCall = newEndCall;
        }

        public virtual void Show()
        {
            if (guideData.isapusetime)
            {
                // Overridden Pause and Resume run here; GuideBtnPress, for example, also resets or
                // clears the mask color.
                Pause();
            }
            else
            {
                Resume();
            }
            UiParent.ReSetMaskColor();

        }

        protected GameObject InitEffect(Transform _trans)
        {
            // With no resource names no holder is made and callers get null.
            if (guideData.resnames.Length == 0) return null;
            GameObject icon = new GameObject("Guide-EffectObject");
            icon.transform.SetParent(_trans);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1,1,1);
            RectTransform iconTransform = icon.AddComponent<RectTransform>();
            // The holder gets the configured anchored offset within the given transform.
            iconTransform.anchoredPosition = Helper.Vector2Format(guideData.anchoredPosition);
            int length = guideData.resnames.Length;
            for (int i = 0; i < length; i++)
            {
                GameObject resObject = (GameObject) LoadAsset(guideData.resnames[i]);
                GameObject effect = GameObject.Instantiate(resObject);
                effect.transform.SetParent(icon.transform,true);
                // Local values are copied from the source asset after reparenting, so each effect
                // keeps its authored offset, scale and rotation under the holder.
                effect.transform.localPosition = resObject.transform.localPosition;
                effect.transform.localScale = resObject.transform.localScale;
                effect.transform.localRotation = resObject.transform.localRotation;
            }
            return icon;
        }
        
        protected virtual void Pause()
        {
            AppMain.TimeScale = 0;
        }

        protected virtual void Resume()
        {
            AppMain.TimeScale = 1;
        }

        public virtual void SceneClick()
        {

        }

        public override void Dispose()
        {
            if(guideData.isapusetime)
            {
                // Only steps that paused time resume it; others leave AppMain.TimeScale unchanged.
                Resume();
            }
            base.Dispose();
        }

        /// <summary>
        /// 同一时间只能存在一个. 到true：单个存在.可以使用这个标记改为不弹窗
        /// </summary>
        public static bool IsSingle(GuideType guideType)
        {
            switch (guideType)
            {
                case GuideType.effect:
                    return false;
                default:
                    return true;
            }
        }
        
        public static GuideView GetView(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall)
        {
            // An unknown guidetype logs an error and returns null.
            switch ((GuideType) newData.guidetype)
            {
                case GuideType.picture:
                    return new GuideViewPicture(ui, newData, newEndCall);
                case GuideType.btnHaveClick:
                    return new GuideBtnHaveClick(ui, newData, newEndCall);
                case GuideType.btnNext:
                    return new GuideBtnNext(ui, newData, newEndCall);
                case GuideType.effect:
                    return new GuideViewEffect(ui, newData, newEndCall);
                case GuideType.btnPress:
                    return new GuideBtnPress(ui, newData, newEndCall);
                case GuideType.cantControl:
                    return new GuideCantControl(ui, newData, newEndCall);
                case GuideType.showRawimg:
                    return new GuideRawImage(ui, newData, newEndCall);
                case GuideType.showObject:
                    return new GuidePrefabObject(ui, newData, newEndCall);
                default:
                    DLog.LogError("GuideView:错误的引导类型.guidetype = " + newData.guidetype);
                    return null;
            }
        }
    }
}
