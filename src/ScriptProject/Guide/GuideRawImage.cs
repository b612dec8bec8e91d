/*
 * Guide step that instantiates the first resource in resnames, places it on the mask at the
 * configured anchored position, and starts its PlayMoviesTexture if it has one. A screen click
 * ends the guide only after clickinterval seconds of real time since Show.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 播放视频图片引导，点击屏幕事件结束引导
    /// </summary>
    public class GuideRawImage : GuideView
    {
        protected float clickInterval = 2.0f;
        protected float clickTimer;
        protected RectTransform rectTrans;
        protected PlayMoviesTexture moviesImage;
        
        public GuideRawImage(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
            // The 2.0 field default is overwritten here by the config value.
            clickInterval = guideData.clickinterval;

            if (guideData.resnames.Length != 0)
            {
                string resName = guideData.resnames[0];
                GameObject go = (GameObject) GameObject.Instantiate(LoadAsset(resName));
                rectTrans = go.GetComponent<RectTransform>();
                if(rectTrans==null)
                    rectTrans = go.AddComponent<RectTransform>();

                // moviesImage stays null when the resource has no PlayMoviesTexture, and Show then
                // only places the object.
                moviesImage = rectTrans.GetComponent<PlayMoviesTexture>();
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
            if(moviesImage!=null)moviesImage.Play();
        }

        public override void SceneClick()
        {
            // Real time is not scaled by Unity's timeScale; e.g. interval 2 and Show at 5.0 means
            // clicks before 7.0 are ignored.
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
