/*
 * Guide step that instantiates the first resource in resnames and places it on the mask at the
 * configured anchored position. The guide ends on a screen click once clickinterval seconds of
 * real time have passed since Show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 显示预制体引导，点击屏幕事件结束引导
    /// </summary>
    public class GuidePrefabObject : GuideView
    {
        protected float clickInterval = 2.0f;
        protected float clickTimer;
        protected RectTransform rectTrans;
        public GuidePrefabObject(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
            // The 2.0 field default is overwritten here by the config value.
            clickInterval = guideData.clickinterval;

            if (guideData.resnames.Length != 0)
            {
                string resName = guideData.resnames[0];
                // Only the first resource name is used for the shown object.
                GameObject go = (GameObject) GameObject.Instantiate(LoadAsset(resName));
                rectTrans = go.GetComponent<RectTransform>();
                if(rectTrans==null)
                    rectTrans = go.AddComponent<RectTransform>();
            }
        }

        public override void Show()
        {
            base.Show();
            clickTimer = Time.realtimeSinceStartup;
            UiParent.sceneclick.SetActive(true);
            UiParent.mask.SetActive(true);
            
            // rectTrans exists only when resnames is non-empty, so Show and Dispose need at least
            // one resource name.
            rectTrans.SetParent(UiParent.mask.transform,true);
            rectTrans.anchoredPosition = Helper.Vector2Format(guideData.anchoredPosition);
            rectTrans.localScale = Vector3.one;
        }

        public override void SceneClick()
        {
            // realtimeSinceStartup is not scaled by Unity's timeScale; e.g. with interval 2 and
            // Show at 10.0, a click at 11.5 is ignored and one at 12.1 ends the guide.
            if (Time.realtimeSinceStartup - clickTimer < clickInterval) return;
            endCall();
        }

        public override void Dispose()
        {
            GameObject.Destroy(rectTrans.gameObject);
            base.Dispose();
        }
    }
}
