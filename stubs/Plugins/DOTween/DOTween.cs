// Stand-in for DOTween (Demigiant): tweens, sequences and eases, advanced by the engine clock through a hidden updater object.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    /// <summary>The hidden "[DOTween]" object whose updates advance every tween.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            DOTween.Step(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void LateUpdate()
        {
            DOTween.Step(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void FixedUpdate()
        {
            DOTween.Step(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
        }
    }
}

namespace DG.Tweening.Core.Easing
{
    /// <summary>The standard easing curves on a normalized time (0..1).</summary>
    internal static class EaseManager
    {
        internal static float Evaluate(Ease ease, float t)
        {
            // The overshoot is fixed at DOTween's default. This stub has no SetEase overload for
            // setting overshoot, or the amplitude and period of the elastic eases, which DOTween
            // offers.
            const float s = 1.70158f;
            double pi = Math.PI;
            if (ease >= Ease.InQuad && ease <= Ease.InOutQuint)
            {
                int i = ease - Ease.InQuad, n = 2 + i / 3;
                switch (i % 3)
                {
                    case 0: return Pow(t, n);
                    case 1: return 1f - Pow(1f - t, n);
                    default: return t < 0.5f ? 0.5f * Pow(2f * t, n) : 1f - 0.5f * Pow(2f - 2f * t, n);
                }
            }
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * pi / 2);
                case Ease.OutSine: return (float)Math.Sin(t * pi / 2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(pi * t) - 1f);
                case Ease.InExpo: return t <= 0f ? 0f : Pow(2f, 10f * (t - 1f));
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
                    return t < 0.5f ? 0.5f * Pow(2f, 20f * t - 10f) : 1f - 0.5f * Pow(2f, -20f * t + 10f);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1f - 4f * t * t)) : 0.5f * ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f);
                case Ease.InElastic: return Elastic(t, 0.3f, false);
                case Ease.OutElastic: return Elastic(t, 0.3f, true);
                case Ease.InOutElastic:
                    return t < 0.5f ? 0.5f * Elastic(2f * t, 0.45f, false) : 0.5f * Elastic(2f * t - 1f, 0.45f, true) + 0.5f;
                case Ease.InBack: return t * t * ((s + 1f) * t - s);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                case Ease.InOutBack:
                {
                    float s2 = s * 1.525f, u = 2f * t;
                    if (u < 1f) return 0.5f * u * u * ((s2 + 1f) * u - s2);
                    u -= 2f;
                    return 0.5f * (u * u * ((s2 + 1f) * u + s2) + 2f);
                }
                case Ease.InBounce: return 1f - BounceOut(1f - t);
                case Ease.OutBounce: return BounceOut(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - BounceOut(1f - 2f * t)) : 0.5f * BounceOut(2f * t - 1f) + 0.5f;
                default: return 1f - (1f - t) * (1f - t); // Unset: DOTween's default ease, OutQuad
            }
        }

        private static float Pow(float a, float n)
        {
            return (float)Math.Pow(a, n);
        }

        private static float Elastic(float t, float p, bool outward)
        {
            if (t <= 0f || t >= 1f) return t <= 0f ? 0f : 1f;
            float s = p / 4f;
            if (outward) return Pow(2f, -10f * t) * (float)Math.Sin((t - s) * 2 * Math.PI / p) + 1f;
            t -= 1f;
            return -(Pow(2f, 10f * t) * (float)Math.Sin((t - s) * 2 * Math.PI / p));
        }

        private static float BounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo, Incremental }

    /// <summary>
    /// UpdateType has no Manual member here, unlike DOTween, so tweens cannot be advanced by hand.
    /// </summary>
    public enum UpdateType { Normal, Late, Fixed }

    /// <summary>
    /// RotateMode lacks DOTween's WorldAxisAdd.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360, LocalAxisAdd }

    public enum Ease
    {
        /// <summary>
        /// DOTween's Flash, InFlash, OutFlash and InOutFlash eases and its custom-curve values have
        /// no member in this stub.
        /// </summary>
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc,
        InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }

    /// <summary>
    /// A timeline of delay + duration * loops. Goto(t) puts it at time t (values, callbacks); root tweens are
    /// moved forward by the updater, nested ones by their Sequence.
    /// </summary>
    public abstract class Tween
    {
        public TweenCallback onStart, onUpdate, onComplete, onKill;
        internal object target;
        internal float delay, duration, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal UpdateType updateType;
        internal bool independent, autoKill = true, playing = true, active = true, started, complete;
        internal Sequence parent;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        internal abstract void Capture();

        /// <summary>Applies the given place inside loop number <paramref name="loop"/> (yoyo and ease still to do).</summary>
        internal abstract void Apply(float fraction, int loop);

        internal void Goto(float t)
        {
            if (t < delay && !started) return;
            if (!started)
            {
                started = true;
                Capture();
                Fire(onStart);
            }
            float pos = Math.Max(0f, t - delay);
            bool done = loops >= 0 && pos >= duration * loops;
            int loop = 0;
            float fraction = 1f;
            if (done) loop = Math.Max(loops, 1) - 1;
            else if (duration > 0f)
            {
                loop = (int)(pos / duration);
                fraction = (pos - loop * duration) / duration;
            }
            if (loopType == LoopType.Yoyo && loop % 2 == 1) fraction = 1f - fraction;
            Apply(fraction, loop);
            Fire(onUpdate);
            if (done && !complete)
            {
                complete = true;
                Fire(onComplete);
            }
            else if (!done) complete = false;
        }

        internal void Step(float dt)
        {
            if (!active || !playing) return;
            if (target is UnityEngine.Object o && o == null)
            {
                Kill(false);
                return;
            }
            elapsed += dt;
            Goto(elapsed);
            if (complete && active)
            {
                if (autoKill) Kill(false);
                else playing = false;
            }
        }

        internal void Kill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && !complete && loops >= 0)
            {
                elapsed = FullDuration;
                Goto(elapsed);
            }
            active = false;
            DOTween.tweens.Remove(this);
            Fire(onKill);
            KillChildren();
        }

        internal virtual void KillChildren()
        {
        }

        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e);
            }
        }
    }

    /// <summary>A tween of one value: Capture reads the start values, the setter writes start..end at a progress k.</summary>
    public class Tweener : Tween
    {
        private readonly Action capture;
        private readonly Action<float> setter;

        internal Tweener(object target, float duration, Action capture, Action<float> setter)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.capture = capture;
            this.setter = setter;
        }

        internal override void Capture()
        {
            if (capture != null) capture();
        }

        internal override void Apply(float fraction, int loop)
        {
            float k = EaseManager.Evaluate(ease, fraction);
            if (loopType == LoopType.Incremental) k += loop;
            if (setter != null) setter(k);
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        /// <summary>
        /// Append is the only way to add a child in this stub. DOTween's Join, Insert, Prepend,
        /// AppendInterval and AppendCallback are absent, so children here always run one after
        /// another.
        /// </summary>
        public Sequence Append(Tween t)
        {
            if (t == null || t.parent != null || started) return this;
            DOTween.tweens.Remove(t);
            t.parent = this;
            children.Add(new KeyValuePair<float, Tween>(duration, t));
            duration += t.loops < 0 ? t.delay + t.duration : t.FullDuration;
            return this;
        }

        internal override void Capture()
        {
        }

        internal override void Apply(float fraction, int loop)
        {
            float time = EaseManager.Evaluate(ease, fraction) * duration;
            foreach (KeyValuePair<float, Tween> c in children)
            {
                if (c.Value.active) c.Value.Goto(time - c.Key);
            }
        }

        internal override void KillChildren()
        {
            foreach (KeyValuePair<float, Tween> c in children) c.Value.Kill(false);
        }
    }

    public static class DOTween
    {
        /// <summary>The root tweens (not nested in a Sequence) that are alive, in creation order.</summary>
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent updater;

        internal static T Add<T>(T t) where T : Tween
        {
            // A missing updater means a fresh start of the player (e.g. EngineLoop.Reset): old tweens go with it.
            if (updater == null || UnityEngine.Object.FindObjectOfType<DOTweenComponent>() != updater)
            {
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Step(UpdateType type, float dt, float unscaledDt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.updateType == type && t.parent == null) t.Step(t.independent ? unscaledDt : dt);
            }
        }

        /// <summary>Runs <paramref name="action"/> on every root tween whose target is <paramref name="target"/>; returns how many.</summary>
        internal static int ForTarget(object target, Action<Tween> action)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active && ReferenceEquals(t.target, target))
                {
                    action(t);
                    n++;
                }
            }
            return n;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(new Tweener(null, duration, () => from = getter(), k => setter(from + (endValue - from) * k)));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener(null, duration, () => from = getter(),
                k => setter((int)Math.Round(from + (endValue - from) * (double)k))));
        }

        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        public static int PlayAll()
        {
            int n = 0;
            foreach (Tween t in tweens)
            {
                if (t.active && !t.playing && !t.complete)
                {
                    t.playing = true;
                    n++;
                }
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all) t.Kill(complete);
            return all.Length;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in tweens)
            {
                // This stub matches targetOrId against the target only, since its tweens have no
                // id. DOTween also matches a tween's id.
                if (t.active && ReferenceEquals(t.target, targetOrId) && (!alsoCheckIfIsPlaying || t.playing)) return true;
            }
            return false;
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls <paramref name="callback"/> after <paramref name="delay"/> seconds (unscaled time by default, as in DOTween).</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = new Tweener(null, delay, null, null);
            t.ease = Ease.Linear;
            t.independent = ignoreTimeScale;
            t.onComplete = callback;
            return DOTween.Add(t);
        }

        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage);
        }
    }

    /// <summary>The chained settings; each has no effect once the tween has started, as in DOTween.</summary>
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (!t.started) t.delay = Math.Max(0f, delay);
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
            t.loopType = loopType;
            return t;
        }

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            return t.SetUpdate(UpdateType.Normal, isIndependentUpdate);
        }

        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate = false) where T : Tween
        {
            t.updateType = updateType;
            t.independent = isIndependentUpdate;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
