// Stand-in for DOTween (DG.Tweening): a small working tween engine, updated by the engine once a
// frame after coroutines. Each shortcut really moves its value from the current one to the
// target over the duration with its ease.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InBack, OutBack, OutBounce, OutCubic, OutQuart, OutQuint }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, started, killed;
        internal Action onComplete;
        internal Func<Action<float>> setup;
        Action<float> apply;

        internal bool Update()
        {
            if (killed) return false;
            if (target is UnityEngine.Object o && !o) return false;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return true;
            if (!started)
            {
                started = true;
                apply = setup();
            }
            float local = elapsed - delay;
            if (loops >= 0 && local >= duration * loops)
            {
                apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                onComplete?.Invoke();
                return false;
            }
            int loop = duration > 0 ? (int)(local / duration) : 0;
            float t = duration > 0 ? local % duration / duration : 1f;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            apply(Evaluate(ease, t));
            return true;
        }

        static float Evaluate(Ease ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                case Ease.OutCubic: return 1 - (float)Math.Pow(1 - t, 3);
                case Ease.OutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case Ease.OutQuint: return 1 - (float)Math.Pow(1 - t, 5);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f; return 7.5625f * t * t + 0.984375f;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener Make(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        internal static Tweener Shake(object target, float duration, Func<Action<float>> setup)
        {
            var t = Make(target, duration, setup);
            t.ease = Ease.Linear;
            return t;
        }

        internal static void Update()
        {
            foreach (var t in tweens.ToList())
                if (!t.Update())
                {
                    t.killed = true;
                    tweens.Remove(t);
                }
        }

        internal static void Clear() => tweens.Clear();

        public static int Kill(object target)
        {
            var hit = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in hit)
            {
                t.killed = true;
                tweens.Remove(t);
            }
            return hit.Count;
        }

        internal static Vector3 RandomDirection() => new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), 0);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, Action action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The complete flag is ignored and tweens stop where they stand. DOTween with complete set
        /// to true first moves them to their end values and fires their OnComplete callbacks.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);

        public static Tweener DOScale(this Transform target, float endValue, float duration) => target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(target, duration, () => { var s = target.localScale; return k => target.localScale = Vector3.LerpUnclamped(s, endValue, k); });

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(target, duration, () =>
            {
                var s = target.localRotation.eulerAngles;
                var end = mode == RotateMode.Fast ? s + Shortest(endValue - s) : endValue;
                return k => target.localRotation = Quaternion.Euler(Vector3.LerpUnclamped(s, end, k));
            });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Make(target, duration, () =>
            {
                var s = target.rotation.eulerAngles;
                var end = mode == RotateMode.Fast ? s + Shortest(endValue - s) : endValue;
                return k => target.rotation = Quaternion.Euler(Vector3.LerpUnclamped(s, end, k));
            });

        static Vector3 Shortest(Vector3 d)
        {
            float Wrap(float a) => (a % 360 + 540) % 360 - 180;
            return new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1) =>
            DOTween.Shake(target, duration, () =>
            {
                var s = target.localScale;
                // vibrato sets the number of sine half-cycles and elasticity is unused. In
                // DOTween, elasticity shapes how far the punch swings back past the start value.
                return k => target.localScale = k >= 1 ? s : s + punch * ((float)Math.Sin(k * Math.PI * vibrato) * (1 - k));
            });

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true) =>
            DOTween.Shake(target, duration, () =>
            {
                var s = target.localPosition;
                // vibrato, randomness and snapping are ignored, and a fresh random offset in the
                // X-Y plane is picked every frame. DOTween instead builds a set number of shakes
                // from vibrato.
                return k => target.localPosition = k >= 1 ? s : s + DOTween.RandomDirection() * (strength * (fadeOut ? 1 - k : 1));
            });

        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true) =>
            DOTween.Shake(target, duration, () =>
            {
                var s = target.localRotation;
                // As in DOShakePosition, vibrato and randomness are unused. The rotation jumps to
                // a new random X-Y tilt each frame, scaled down linearly when fadeOut is set.
                return k => target.localRotation = k >= 1 ? s : s * Quaternion.Euler(DOTween.RandomDirection() * (strength * (fadeOut ? 1 - k : 1)));
            });

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            DOTween.Make(target, duration, () => { var s = target.color; return k => target.color = Color.LerpUnclamped(s, endValue, k); });
    }

    public static class ShortcutExtensions46
    {
        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            DOTween.Make(target, duration, () => { var s = target.color; return k => target.color = Color.LerpUnclamped(s, endValue, k); });

        public static Tweener DOColor(this Outline target, Color endValue, float duration) =>
            DOTween.Make(target, duration, () => { var s = target.effectColor; return k => target.effectColor = Color.LerpUnclamped(s, endValue, k); });

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Make(target, duration, () => { var s = target.alpha; return k => target.alpha = s + (endValue - s) * k; });

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) =>
            DOTween.Make(target, duration, () =>
            {
                var s = target.anchoredPosition.y;
                return k => target.anchoredPosition = new Vector2(target.anchoredPosition.x, s + (endValue - s) * k);
            });

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make(target, duration, () =>
            {
                var s = target.sizeDelta;
                return k => target.sizeDelta = new Vector2(s.x + (endValue.x - s.x) * k, s.y + (endValue.y - s.y) * k);
            });
    }
}
