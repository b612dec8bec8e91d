/*
 * Attaches a holder named "Guide-" plus the guide id under the named target object and fills it
 * with an instance of every resource in resnames. Show does not call GuideView.Show, so it leaves
 * the time scale and the mask alone and never uses UiParent or endCall. That is why GuideManager
 * can build it with a null UIGuide.
 */
using UnityEngine;
using UnityEngine.UI;
using ScriptProject.Config;

namespace ScriptProject.Guide
{
    public class GuideViewEffect : GuideView
    {
        public GuideViewEffect(UIGuide ui, Config.GuideConfig.ConfigData newData, System.Action newEndCall) : base(ui, newData, newEndCall)
        {
            
        }

        public override void Show()
        {
            GameObject targetObject = GameObject.Find(guideData.targetName);
            if (targetObject == null)
            {
                DLog.LogError("未能找到引导对象. targetName = " + guideData.targetName);
                return;
            }
            string Goname = "Guide-" + guideData.id;
            // An existing child with that name means this guide's effect is already attached, so
            // repeated Show calls add nothing.
            Transform guideObject = targetObject.transform.Find(Goname);
            if (guideObject != null) return;

            GameObject icon = new GameObject(Goname);
            
            // After reparenting, the local position and scale are reset so the holder sits at the
            // target's origin at unit scale.
            icon.transform.SetParent(targetObject.transform);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = new Vector3(1,1,1);
            RectTransform iconTransform = icon.GetComponent<RectTransform>();
            // A freshly created object has a plain Transform, so the RectTransform needed for
            // anchoredPosition is added here.
            if(iconTransform==null)
                iconTransform = icon.AddComponent<RectTransform>();
            iconTransform.anchoredPosition = Helper.Vector2Format(guideData.anchoredPosition);
            int length = guideData.resnames.Length;
            for (int i = 0; i < length; i++)
            {
                GameObject resObject = (GameObject) LoadAsset(guideData.resnames[i]);
                GameObject effect = GameObject.Instantiate(resObject);
                effect.transform.SetParent(icon.transform);
                // Each effect takes the asset's own local position, scale and rotation under the
                // holder.
                effect.transform.localPosition = resObject.transform.localPosition;
                effect.transform.localScale = resObject.transform.localScale;
                effect.transform.localRotation = resObject.transform.localRotation;
            }

        }
    }
}
