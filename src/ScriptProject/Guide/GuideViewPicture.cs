using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 图片引导：每个资源一页，显示在引导界面的翻页列表里。点击屏幕翻到下一页，最后一页点击结束引导
    /// </summary>
    public class GuideViewPicture : GuideView
    {
        protected float clickInterval = 2.0f;
        protected float clickTimer;
        protected List<GameObject> mClones = new List<GameObject>();
        protected List<Toggle> mPoints = new List<Toggle>();

        public GuideViewPicture(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
            clickInterval = guideData.clickinterval;
        }

        /// <summary>
        /// Per resource: a page cloned from scrolltemp into the pager content (spcontent) with an
        /// instance of the resource inside, and a page point cloned from ptemp into layerpoint.
        /// </summary>
        public override void Show()
        {
            base.Show();
            clickTimer = Time.realtimeSinceStartup;
            for (int i = 0; i < guideData.resnames.Length; i++)
            {
                GameObject page = GameObject.Instantiate(UiParent.scrolltemp);
                page.transform.SetParent(UiParent.spcontent.transform, false);
                page.SetActive(true);
                GameObject picture = GameObject.Instantiate((GameObject)LoadAsset(guideData.resnames[i]));
                picture.transform.SetParent(page.transform, false);
                mClones.Add(page);
                GameObject point = GameObject.Instantiate(UiParent.ptemp);
                point.transform.SetParent(UiParent.layerpoint.transform, false);
                point.SetActive(true);
                mClones.Add(point);
                mPoints.Add(point.GetComponent<Toggle>());
            }
            UiParent.mask.SetActive(true);
            UiParent.sprites.SetActive(true);
            UiParent.sceneclick.SetActive(true);
            UiParent.centerOnChild.ResetScroll();
            UiParent.centerOnChild.SetCurrentPageIndex(0);
            ShowPoint();
        }

        protected void ShowPoint()
        {
            int page = UiParent.centerOnChild.GetCurrentPageIndex();
            for (int i = 0; i < mPoints.Count; i++)
            {
                mPoints[i].isOn = i == page;
            }
        }

        /// <summary>
        /// A click within clickInterval seconds of the last page turn is ignored.
        /// </summary>
        public override void SceneClick()
        {
            if (Time.realtimeSinceStartup - clickTimer < clickInterval) return;
            clickTimer = Time.realtimeSinceStartup;
            if (UiParent.centerOnChild.GetCurrentPageIndex() < UiParent.centerOnChild.GetTotalPages() - 1)
            {
                UiParent.centerOnChild.ToRight();
                ShowPoint();
                return;
            }
            endCall();
        }

        /// <summary>
        /// The pages and points are removed at once, so the next step's pager counts only its own
        /// pages.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < mClones.Count; i++)
            {
                GameObject.DestroyImmediate(mClones[i]);
            }
            mClones.Clear();
            mPoints.Clear();
            base.Dispose();
        }
    }
}
