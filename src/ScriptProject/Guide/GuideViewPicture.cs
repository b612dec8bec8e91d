using System.Collections.Generic;
using UnityEngine;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 图片引导：每个资源一页，显示在引导界面的翻页列表里。点击屏幕翻到下一页，最后一页点击结束引导
    /// </summary>
    public class GuideViewPicture : GuideView
    {
        protected float clickInterval = 2.0f;
        protected float clickTimer;
        protected List<GameObject> mPages = new List<GameObject>();

        public GuideViewPicture(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
            clickInterval = guideData.clickinterval;
        }

        /// <summary>
        /// Clones the page template (ptemp) into the pager content (spcontent) once per resource,
        /// with an instance of that resource inside, then pages back to the first picture.
        /// </summary>
        public override void Show()
        {
            base.Show();
            clickTimer = Time.realtimeSinceStartup;
            for (int i = 0; i < guideData.resnames.Length; i++)
            {
                GameObject page = GameObject.Instantiate(UiParent.ptemp);
                page.transform.SetParent(UiParent.spcontent.transform, false);
                page.SetActive(true);
                GameObject picture = GameObject.Instantiate((GameObject)LoadAsset(guideData.resnames[i]));
                picture.transform.SetParent(page.transform, false);
                mPages.Add(page);
            }
            UiParent.mask.SetActive(true);
            UiParent.sprites.SetActive(true);
            UiParent.sceneclick.SetActive(true);
            UiParent.centerOnChild.ResetScroll();
            UiParent.centerOnChild.SetCurrentPageIndex(0);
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
                return;
            }
            endCall();
        }

        /// <summary>
        /// The pages are removed at once, so the next step's pager counts only its own pages.
        /// </summary>
        public override void Dispose()
        {
            for (int i = 0; i < mPages.Count; i++)
            {
                GameObject.DestroyImmediate(mPages[i]);
            }
            mPages.Clear();
            base.Dispose();
        }
    }
}
