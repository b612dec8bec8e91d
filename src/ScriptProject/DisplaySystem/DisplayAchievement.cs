/*
 * Achievement display entry that carries an id, which is -1 when DisPlayManager gets no value;
 * Show adds nothing beyond DisplayBase's one-time guard.
 */
using UnityEngine;
using ScriptProject.Config;
using ScriptProject.Player;

namespace ScriptProject.DisplaySystem
{
    public class DisplayAchievement:DisplayBase
    {
        public readonly int id;

        public DisplayAchievement(int _id, DisplayConfig.ConfigData _cfg, float _delay):base(_cfg,_delay)
        {
            id = _id;
        }

        public override bool Show()
        {
            if (!base.Show()) return false;

            return true;
        }

    }
}
