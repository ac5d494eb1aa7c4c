// Stand-in for the Surge tween library (Pixelplacement), which can't be had here: each call moves
// its value from the start value (or the current one) to the end value over the duration, after
// the delay, on the engine's clock, then calls its complete callback. The ease curves are plain.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Pixelplacement
{
    public static class Tween
    {
        public enum LoopType { None, Loop, PingPong }

        /// <summary>
        /// These curves are built with no keys, unlike the shaped ease curves that Surge supplies.
        /// </summary>
        public static AnimationCurve EaseOutStrong = new AnimationCurve();
        public static AnimationCurve EaseInOutStrong = new AnimationCurve();
        public static AnimationCurve EaseSpring = new AnimationCurve();
        public static AnimationCurve EaseInBack = new AnimationCurve();

        class Run
        {
            public Object target;
            public string kind;
            public Func<Action<float>> begin;
            public Action<float> apply;
            public float duration, delay, time;
            public AnimationCurve ease;
            public LoopType loop;
            public Action startCallback, completeCallback;
        }

        static readonly List<Run> runs = new List<Run>();

        /// <summary>
        /// Every public tween call here returns nothing and ignores obeyTimescale, always stepping
        /// on the delta the engine passes in, whereas Surge returns a handle to the tween and can
        /// run on unscaled time.
        /// </summary>
        public static void LocalScale(Transform target, Vector3 startValue, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "scale", Vectors(() => startValue, v => target.localScale = v, endValue), duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void LocalScale(Transform target, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "scale", Vectors(() => target.localScale, v => target.localScale = v, endValue), duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void LocalRotation(Transform target, Vector3 startValue, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "rotation", Vectors(() => startValue, v => target.localEulerAngles = v, endValue), duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void LocalPosition(Transform target, Vector3 startValue, Vector3 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "position", Vectors(() => startValue, v => target.localPosition = v, endValue), duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void AnchoredPosition(RectTransform target, Vector2 endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "position", Vectors(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue), duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void CanvasGroupAlpha(CanvasGroup target, float startValue, float endValue, float duration, float delay = 0f, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "alpha", () => t => target.alpha = startValue + (endValue - startValue) * t, duration, delay, easeCurve, loop, startCallback, completeCallback);

        public static void Volume(AudioSource target, float endValue, float duration, float delay, AnimationCurve easeCurve = null, LoopType loop = LoopType.None, Action startCallback = null, Action completeCallback = null, bool obeyTimescale = true) =>
            Add(target, "volume", () => { float from = target.volume; return t => target.volume = from + (endValue - from) * t; }, duration, delay, easeCurve, loop, startCallback, completeCallback);

        // The start value is read when the tween begins, after its delay.
        static Func<Action<float>> Vectors(Func<Vector3> start, Action<Vector3> set, Vector3 end) =>
            () => { Vector3 from = start(); return t => set(Vector3.LerpUnclamped(from, end, t)); };

        // A new tween of a target's value stops the one that moves it already.
        static void Add(Object target, string kind, Func<Action<float>> begin, float duration, float delay, AnimationCurve ease, LoopType loop, Action startCallback, Action completeCallback)
        {
            runs.RemoveAll(r => ReferenceEquals(r.target, target) && r.kind == kind);
            runs.Add(new Run { target = target, kind = kind, begin = begin, duration = duration, delay = delay, ease = ease, loop = loop, startCallback = startCallback, completeCallback = completeCallback });
        }

        /// <summary>
        /// Moves every tween on by one frame; a tween whose target is destroyed stops.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            // The host's frame loop calls this, where Surge updates its tweens from a component of
            // its own.
            foreach (Run r in runs.ToArray())
            {
                if (r.target == null) { runs.Remove(r); continue; }
                r.time += deltaTime;
                if (r.time < r.delay || !runs.Contains(r)) continue;
                if (r.apply == null)
                {
                    r.apply = r.begin();
                    r.startCallback?.Invoke();
                }
                float progress = r.duration > 0f ? (r.time - r.delay) / r.duration : 1f;
                if (r.loop == LoopType.None && progress >= 1f)
                {
                    r.apply(1f);
                    runs.Remove(r);
                    r.completeCallback?.Invoke();
                    continue;
                }
                int cycle = (int)progress;
                float t = progress - cycle;
                if (r.loop == LoopType.PingPong && cycle % 2 == 1) t = 1f - t;
                r.apply((r.ease ?? EaseOutStrong).Evaluate(t));
            }
        }

        internal static void Clear() => runs.Clear();
    }
}
