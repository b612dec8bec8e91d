// Stand-in for DOTween (DG.Tweening): only the local-axis rotate tween with loops and linear ease that src uses,
// stepped each frame by a runner component on the tweened object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear = 1 }
    public enum LoopType { Incremental = 2 }
    public enum RotateMode { LocalAxisAdd = 3 }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal int loops = 1;
        internal int doneLoops;
        internal bool complete;

        internal abstract void Apply(float _part);

        internal void Step(float _dt)
        {
            if (duration <= 0f) { Apply(1f); complete = true; return; }
            while (_dt > 0f && !complete)
            {
                float use = System.Math.Min(_dt, duration - elapsed);
                Apply(use / duration);
                elapsed += use;
                _dt -= use;
                if (elapsed < duration) continue;
                elapsed = 0f;
                doneLoops++;
                complete = loops != -1 && doneLoops >= loops;
            }
        }
    }

    public abstract class Tweener : Tween { }

    internal sealed class LocalRotateTweener : Tweener
    {
        internal Transform target;
        internal Vector3 by;
        internal override void Apply(float _part) { target.Rotate(by * _part); }
    }

    /// <summary>Steps the tweens of its object on Update with Time.deltaTime.</summary>
    public sealed class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            float dt = Time.deltaTime;
            for (int i = tweens.Count - 1; i >= 0; i--)
            {
                tweens[i].Step(dt);
                if (tweens[i].complete) tweens.RemoveAt(i);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            var t = new LocalRotateTweener { target = target, by = endValue, duration = duration };
            TweenRunner runner = target.GetComponent<TweenRunner>();
            if (runner == null) runner = target.gameObject.AddComponent<TweenRunner>();
            runner.tweens.Add(t);
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        /// <summary>
        /// The loop type is ignored, so every loop adds the rotation again from where the last one
        /// ended. That matches Incremental, but not DOTween's Restart or Yoyo.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        /// <summary>
        /// The ease is ignored here and every step is linear; DOTween applies the given ease, and
        /// its default is OutQuad.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;
        }
    }
}
