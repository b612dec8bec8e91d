/*
 * Base display entry that holds its config, owning group and delay; Show succeeds only on its
 * first call.
 */
using ScriptProject.Config;

namespace ScriptProject.DisplaySystem
{
    public class DisplayBase:BaseObject
    {
        public readonly DisplayConfig.ConfigData Config;
        public DisplayGroup Owner;

        protected float delayTime;
        protected bool isShow;

        public DisplayBase( DisplayConfig.ConfigData _cfg,float _delay)
        {
            Config = _cfg;
            // A negative _delay takes Config.delaytime, or -1 with no config; e.g. -1 with
            // delaytime 2 gives 2.
            delayTime = _delay < 0 ? Config != null ? Config.delaytime : -1.0f : _delay;
        }

        public virtual bool Show()
        {
            if (isShow) return false;
            isShow = true;
            return true;
        }
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
