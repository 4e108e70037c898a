// Replacement for DOTween (DG.Tweening): a small tween engine with only the members the game
// calls. Tweens advance on the stand-in's frames by Time.deltaTime * DOTween.timeScale, so
// pausing the game (both scales 0) freezes them, and really move their values.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action start;
        internal Action<float> apply;
        internal bool playing = true, killed, started;

        public Tween SetEase(Ease ease) { this.ease = ease; return this; }
        public Tween SetDelay(float delay) { this.delay = delay; return this; }
        public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }
        /// <summary>
        /// Takes no complete flag in this stub, unlike DOTween's Kill(bool complete = false).
        /// </summary>
        public void Kill() { killed = true; }
        public void Pause() { playing = false; }
        public void Play() { playing = true; }
        public bool IsPlaying() => playing && !killed;
        public bool IsActive() => !killed;

        internal void Advance(float dt)
        {
            if (delay > 0)
            {
                float used = Math.Min(delay, dt);
                delay -= used;
                dt -= used;
                if (delay > 0)
                {
                    return;
                }
            }
            if (!started)
            {
                started = true;
                start?.Invoke();
            }
            elapsed += dt;
            while (elapsed >= duration && !killed)
            {
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 0 ? 0 : 1);
                    killed = true;
                    try
                    {
                        onComplete?.Invoke();
                    }
                    catch (Exception e)
                    {
                        UnityEngine.Debug.LogException(e);
                    }
                    return;
                }
                if (duration <= 0)
                {
                    return;
                }
                elapsed -= duration;
            }
            if (!killed)
            {
                float t = elapsed / duration;
                Apply(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 1 - t : t);
            }
        }

        void Apply(float t)
        {
            switch (ease)
            {
                case Ease.OutQuad:
                    t = t * (2 - t);
                    break;
                case Ease.OutBack:
                    t -= 1;
                    t = t * t * (2.70158f * t + 1.70158f) + 1;
                    break;
            }
            apply?.Invoke(t);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        public static float timeScale = 1;

        internal static Tween Add(object target, float duration, Action start, Action<float> apply)
        {
            Tween tween = new Tween { target = target, duration = duration, start = start, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Tweens from the value the getter gives when the tween starts to endValue.</summary>
        internal static Tween To<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T from = default(T);
            return Add(null, duration, () => from = getter(), t => setter(lerp(from, endValue, t)));
        }

        public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration) =>
            To(getter, setter, endValue, duration, (a, b, t) => (int)Math.Round(a + (b - a) * t));

        public static Tween To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) =>
            To(getter, setter, endValue, duration, Vector3.Lerp);

        internal static Tween To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            Tween tween = To(getter, setter, endValue, duration, lerp);
            tween.target = target;
            return tween;
        }

        internal static void Kill(object target)
        {
            foreach (Tween tween in tweens.Where(t => t.target == target))
            {
                tween.killed = true;
            }
        }

        internal static void Tick()
        {
            float dt = Time.deltaTime * timeScale;
            foreach (Tween tween in tweens.ToList())
            {
                if (!tween.killed && tween.playing)
                {
                    tween.Advance(dt);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Reset()
        {
            tweens.Clear();
            timeScale = 1;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            DOTween.Add(null, delay, null, null).SetEase(Ease.Linear).OnComplete(callback);
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, Vector3.Lerp);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.Lerp);

        public static Tween DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Vector2.Lerp);

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration) =>
            DOTween.To(target, () => target.anchoredPosition.x, v => target.anchoredPosition = new Vector2(v, target.anchoredPosition.y), endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tween DOFillAmount(this Image target, float endValue, float duration) =>
            DOTween.To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, (a, b, t) => a + (b - a) * t);

        public static Tween DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.To(target, () => target.color, v => target.color = v, endValue, duration, Color.Lerp);

        /// <summary>
        /// Returns nothing and takes no complete flag in this stub, unlike DOTween, whose DOKill
        /// returns the number of tweens it killed.
        /// </summary>
        public static void DOKill(this Component target) => DOTween.Kill(target);
    }
}
