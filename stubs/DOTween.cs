// Stand-in for the DOTween library (DG.Tweening): the shortcuts, settings and params that src/
// uses. A tween moves its value over the engine's frames.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum UpdateType { Normal, Late }
    public enum LoopType { Yoyo }
    public enum Ease { OutQuad, InOutSine }

    public class TweenParams
    {
        internal int loops = 1;
        internal bool yoyo;
        internal Ease ease;

        public TweenParams SetLoops(int loops, LoopType loopType)
        {
            // Negative counts are stored as is: with -1 this stub applies the end value on the
            // first frame and stops, while DOTween loops forever.
            this.loops = loops;
            yoyo = loopType == LoopType.Yoyo;
            return this;
        }

        public TweenParams SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }
    }

    public class Tween
    {
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        bool unscaled;
        TweenParams settings = new TweenParams();

        internal Tween(float duration, Action<float> apply)
        {
            this.duration = duration;
            this.apply = apply;
            Host.tasks.Add(Step);
        }

        // true: the tween runs in unscaled time, so a paused game does not stop it.
        public Tween SetUpdate(UpdateType updateType, bool isIndependentUpdate)
        {
            // updateType is ignored, so every tween steps before LateUpdate, while DOTween runs
            // Late tweens in its late update.
            unscaled = isIndependentUpdate;
            return this;
        }

        public Tween SetAs(TweenParams tweenParams)
        {
            settings = tweenParams;
            return this;
        }

        bool Step()
        {
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float done = Math.Min(elapsed / duration, settings.loops);
            int loop = Math.Min((int)done, settings.loops - 1);
            float t = done - loop;
            if (settings.yoyo && loop % 2 == 1) t = 1 - t;
            apply(settings.ease == Ease.InOutSine ? (float)(1 - Math.Cos(Math.PI * t)) / 2 : 1 - (1 - t) * (1 - t));
            return done < settings.loops;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return new Tween(duration, t => target.alpha = Lerp(from, endValue, t));
        }

        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tween(duration, t => target.color.a = Lerp(from, endValue, t));
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tween(duration, t => target.localScale = Vector3.Lerp(from, endValue, t));
        }

        // Moves to endValue while hopping numJumps times, jumpPower high.
        public static Tween DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            Vector3 from = target.localPosition;
            return new Tween(duration, t => target.localPosition =
                Vector3.Lerp(from, endValue, t) + new Vector3(0, jumpPower * (float)Math.Abs(Math.Sin(Math.PI * numJumps * t)), 0));
        }
    }
}
