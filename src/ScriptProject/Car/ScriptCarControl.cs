/*
 * Collision script attached to the human car's physics body. Awake hands the "colBody" collider to
 * the parent interface and loads two sound clips named by AudioConfig rows 6 and 7. Each collision
 * removes one stack of the map's scene buff, at most once per mMaxTime seconds, plays a car or
 * wall sound, and passes the collision on to the controller. The debug handler spends stored power
 * and, on success, triggers nitrogen.
 */
using UnityEngine;
using ScriptProject.Config;
using ScriptProject.Buff;
using ScriptProject.Player;
using LitEngine;
using LitEngine.ScriptInterface;


namespace ScriptProject.Car
{
    /// <summary>
    /// 附加的碰撞回调接口，处理player碰撞和子物件的播放
    /// </summary>
    public class ScriptCarControl : BaseInterface
    {
        public ScriptCarControl(BehaviourInterfaceBase _parent) : base(_parent) { }

        public CarPlayerHumen mPlayer;
        public CarControl mCtl;
        protected AudioClip mPcarclip, mPwallclip;
        protected string mPcarres, mPwallres;

        /// <summary>
        /// Real time of the last hit that removed a stack, compared with the two-second window.
        /// </summary>
        protected float mLastHitTime = 0;
        /// <summary>
        /// Minimum real-time gap in seconds between two stack removals.
        /// </summary>
        protected float mMaxTime = 2f;

        protected void Awake()
        {
            (Parent as ScriptInterfaceCollision).AptCol = transform.Find("colBody").GetComponent<Collider>();
            // Only the resource names are read from the audio table here; the clips are then
            // loaded by those names.
            mPcarres = AppMain.Get<ConfigManager>().Get<AudioConfig>()[6].a_res_name;
            mPwallres = AppMain.Get<ConfigManager>().Get<AudioConfig>()[7].a_res_name;
            mPcarclip = (AudioClip)LoadAsset(mPcarres);
            mPwallclip = (AudioClip)LoadAsset(mPwallres);
        }

        private void ShiftStart()
        {
        }

        private void ShiftGood()
        {
        }

        private void ShiftEnd()
        {
        }

        /// <summary>
        /// 主角碰撞回调物理逻辑
        /// </summary>
        protected void OnCollisionEnter(Collision _collision)
        {
            // With a 2-second window, hits at 10.0 and 11.5 remove one stack, since 1.5 is not
            // above 2; a hit at 12.1 removes another.
            if (Time.realtimeSinceStartup - mLastHitTime > mMaxTime && mPlayer != null)
            {
                //移除场景buff
                mLastHitTime = Time.realtimeSinceStartup;
                mPlayer.RemoveStack(mPlayer.Mapdata.SceneBuffid);
            }

            bool isCar = _collision.gameObject.CompareTag("car");
            // Only the car clip is checked; when it is loaded, a hit tagged "car" plays the car
            // sound and any other hit the wall sound.
            if (mPcarclip != null)
            {
                if (isCar)
                {
                    LitEngine.PlayAudioManager.PlaySound(mPcarclip);
                }
                else
                {
                    LitEngine.PlayAudioManager.PlaySound(mPwallclip);
                }
            }
            if (mCtl != null)
            {
                // Forwarding to the controller happens on every hit, whether or not the cooldown
                // removed a stack.
                mCtl.OnCollision(_collision);
            }
        }

        protected void OnDestroy()
        {
            Dispose();
        }

        #region fsm相关
        protected void SetGotItem(int newCount)
        {
            mPlayer.GotItemCount = newCount;
        }
        #endregion

        #region debug
        protected void DebugYouWin()
        {

        }

        protected void DebugUsePower()
        {
            // Nitrogen is used only when UsePower reports that stored power was spent.
            if (mPlayer.UsePower())
            {
                mPlayer.UseNitrogen();
            }
        }
        #endregion
    }
}
