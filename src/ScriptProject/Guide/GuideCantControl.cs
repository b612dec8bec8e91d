/*
 * Guide step that covers the screen with a clear mask and ends the guide through endCall once a
 * TaskWaitCall of guideData.maxtime fires.
 */
using UnityEngine;
using ScriptProject.Task;

namespace ScriptProject.Guide
{
    public class GuideCantControl: GuideView
    {

        public GuideCantControl(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
        }

        public override void Show()
        {
            base.Show();

            UiParent.mask.SetActive(true);
            // This runs after base.Show resets the mask color, so the clear color wins.
            UiParent.SetMaskColor(Color.clear);

            new TaskWaitCall(guideData.maxtime, "guideCantControl", WaitEndCall).Start(this);
        }

        protected void WaitEndCall(string _key)
        {
            endCall();
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
