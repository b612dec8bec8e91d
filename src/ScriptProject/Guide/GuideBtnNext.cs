/*
 * Cloned-button guide whose clone loses its own click behaviour, leaving only the BtnClick
 * listener that Show adds afterwards.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ScriptProject.Guide
{
    /// <summary>
    /// 遮罩镂空显示按钮，按钮原有事件关闭，点击按钮下一步. Target按钮必须设置名称
    /// </summary>
    public class GuideBtnNext:GuideBtnHaveClick
    {
        public GuideBtnNext(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall):base(ui,newData,newEndCall)
        {
        }

        protected override void InitBtn()
        {
            base.InitBtn();
            if (btnComponent == null) return;
            int count = btnComponent.onClick.GetPersistentEventCount();
            for (int i = 0; i < count; i++)
            {
                // Inspector-set listeners are switched off one by one because RemoveAllListeners
                // clears only runtime ones.
                btnComponent.onClick.SetPersistentListenerState(i, UnityEventCallState.Off);
            }
            btnComponent.onClick.RemoveAllListeners();
        }
    }
}
