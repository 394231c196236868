// Stand-in for DG.Tweening.Tween and Tweener (DOTween plug-in): a tween's time (delay, loops with
// Restart/Yoyo/Incremental, playing forwards or backwards), its ease (DOTween's curves or an
// AnimationCurve) and callbacks; the start value is read when the delay has passed, as DOTween does.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        const double Epsilon = 1e-5;
        internal object target;
        internal float duration, delay, elapsedDelay;
        internal int loops = 1, completedLoops;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool useCurve;
        internal bool autoKill = true, active = true, playing = true, started, complete, backwards;
        internal double fullPosition;
        internal TweenCallback onStepComplete, onComplete;

        internal abstract void Startup();
        internal abstract void Apply(float eased, int loopIndex);
        internal abstract void SwapToFrom();

        // where the tween is within one loop, 0..1, shaped by the ease
        internal virtual void ApplyAt(float fraction, int loopIndex) { Apply(Eased(fraction), loopIndex); }

        internal float Eased(float t)
        {
            // an unset curve (never null in Unity, where the designer draws it) acts as linear
            if (useCurve) return curve == null ? t : curve.Evaluate(t);
            return EaseManager.Evaluate(ease, t);
        }

        double TotalDuration { get { return loops < 0 ? double.PositiveInfinity : (double)duration * loops; } }

        internal void Advance(float dt)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            if (!started) { started = true; if (!Guard(Startup)) return; }
            int before = completedLoops;
            if (backwards)
            {
                complete = false;
                fullPosition -= dt;
                if (fullPosition <= Epsilon) { fullPosition = 0; playing = false; }
                Goto(fullPosition);
                return;
            }
            bool done = duration <= 0f || fullPosition + dt >= TotalDuration - Epsilon;
            fullPosition = done ? (duration <= 0f ? 0 : TotalDuration) : fullPosition + dt;
            if (done && duration <= 0f) completedLoops = Math.Max(1, loops);
            if (!Goto(fullPosition)) return;
            for (int i = before; i < completedLoops; i++) Call(onStepComplete);
            if (done) Finish();
        }

        // puts the tween at a time along all its loops and applies the value there
        internal bool Goto(double full)
        {
            int loopIndex;
            float fraction;
            if (duration <= 0f) { loopIndex = Math.Max(1, loops) - 1; fraction = 1f; }
            else
            {
                completedLoops = (int)Math.Floor(full / duration + Epsilon);
                if (loops >= 0 && completedLoops > loops) completedLoops = loops;
                double position = full - (double)completedLoops * duration;
                if (position < 0) position = 0;
                loopIndex = completedLoops;
                if (completedLoops > 0 && position <= Epsilon && full >= TotalDuration - Epsilon) { loopIndex--; position = duration; }
                fraction = (float)(position / duration);
            }
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) fraction = 1f - fraction;
            return Guard(() => ApplyAt(fraction, loopType == LoopType.Incremental ? loopIndex : 0));
        }

        void Finish()
        {
            complete = true;
            playing = false;
            Call(onComplete);
            if (autoKill) active = false;
        }

        internal void DoKill(bool completeFirst)
        {
            if (!active) return;
            if (completeFirst && loops >= 0 && !complete)
            {
                if (!started) { started = true; Guard(Startup); }
                elapsedDelay = delay;
                fullPosition = duration <= 0f ? 0 : TotalDuration;
                if (Goto(fullPosition)) { complete = true; Call(onComplete); }
            }
            active = false;
        }

        internal void DoPause() { if (active) playing = false; }

        internal void DoPlay(bool? forward)
        {
            if (!active) return;
            if (forward.HasValue) backwards = !forward.Value;
            if (backwards ? fullPosition > 0 : !complete) playing = true;
        }

        internal void DoRestart(bool includeDelay, float changeDelayTo)
        {
            if (!active) return;
            if (changeDelayTo >= 0f) delay = changeDelayTo;
            elapsedDelay = includeDelay ? 0f : delay;
            fullPosition = 0;
            completedLoops = 0;
            complete = backwards = false;
            if (started) Goto(0);
            playing = true;
        }

        internal void MakeFrom()
        {
            if (!active) return;
            if (!started) { started = true; if (!Guard(Startup)) return; }
            SwapToFrom();
            Goto(fullPosition);
        }

        // safe mode: an error while reading or writing the target kills the tween quietly
        bool Guard(Action a)
        {
            try { a(); return true; }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: a tween's target could not be read or set, the tween was killed (" + e.Message + ")");
                active = false;
                return false;
            }
        }

        static void Call(TweenCallback c)
        {
            if (c == null) return;
            try { c(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public abstract class Tweener : Tween { }

    // a tween of one value read and written through a getter and a setter
    internal sealed class ValueTween<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T, float, T> at;
        readonly Func<T, T, T> difference;
        T start, end, change;

        internal ValueTween(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> at, Func<T, T, T> difference)
        {
            this.getter = getter; this.setter = setter; this.end = end; this.duration = duration;
            this.at = at; this.difference = difference;
        }

        internal override void Startup() { start = getter(); change = difference(end, start); }
        internal override void Apply(float eased, int loopIndex) { setter(at(start, change, eased + loopIndex)); }
        internal override void SwapToFrom() { T s = start; start = end; end = s; change = difference(end, start); }
    }

    // DORotate/DOLocalRotate: Euler angles, the short way round (Fast), as given (FastBeyond360),
    // or added about the world or local axes
    internal sealed class RotateTween : Tweener
    {
        readonly Transform transform;
        readonly bool local;
        readonly RotateMode mode;
        Vector3 start, end, change;
        Quaternion startRotation;

        internal RotateTween(Transform transform, bool local, Vector3 end, float duration, RotateMode mode)
        {
            this.transform = transform; this.local = local; this.end = end; this.duration = duration; this.mode = mode;
        }

        Quaternion Current { get { return local ? transform.localRotation : transform.rotation; } }

        internal override void Startup()
        {
            startRotation = Current;
            start = startRotation.eulerAngles;
            Change();
        }

        void Change()
        {
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd) { change = end; return; }
            change = end - start;
            if (mode != RotateMode.Fast) return;
            Vector3 e = new Vector3(end.x % 360f, end.y % 360f, end.z % 360f);
            change = new Vector3(Shortest(e.x - start.x), Shortest(e.y - start.y), Shortest(e.z - start.z));
        }

        static float Shortest(float c)
        {
            float abs = Math.Abs(c);
            if (abs > 180f) return c > 0f ? -(360f - abs) : 360f - abs;
            return c;
        }

        internal override void Apply(float eased, int loopIndex)
        {
            float k = eased + loopIndex;
            Quaternion q;
            if (mode == RotateMode.WorldAxisAdd) q = Quaternion.Euler(change * k) * startRotation;
            else if (mode == RotateMode.LocalAxisAdd) q = startRotation * Quaternion.Euler(change * k);
            else q = Quaternion.Euler(start + change * k);
            if (local) transform.localRotation = q; else transform.rotation = q;
        }

        internal override void SwapToFrom()
        {
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                startRotation = mode == RotateMode.WorldAxisAdd ? Quaternion.Euler(end) * startRotation : startRotation * Quaternion.Euler(end);
                change = -end;
                return;
            }
            Vector3 s = start; start = end; end = s;
            change = end - start;
            if (mode == RotateMode.Fast) change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
        }
    }

    // DOShakePosition: the local position runs through points around the start that shrink
    // (fadeOut) and ends back at the start; the points come from a fixed-seed generator
    internal sealed class ShakeTween : Tweener
    {
        /// <summary>
        /// Unlike DOTween, whose shakes draw their angles from UnityEngine.Random and so change
        /// from run to run, every shake here draws from this one shared generator with a fixed
        /// seed, so a run that creates the same shakes in the same order gets the same points each
        /// time.
        /// </summary>
        static readonly System.Random random = new System.Random(1234);
        readonly Transform transform;
        readonly Vector3[] offsets;
        readonly bool snapping;
        Vector3 start;

        internal ShakeTween(Transform transform, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
        {
            this.transform = transform; this.duration = duration; this.snapping = snapping;
            int n = Math.Max(2, (int)(vibrato * duration));
            offsets = new Vector3[n];
            float angle = Range(0f, 360f);
            for (int i = 0; i < n - 1; i++)
            {
                if (i > 0) angle = angle - 180f + Range(-randomness, randomness);
                float rad = angle * Mathf.Deg2Rad;
                Vector3 dir = Quaternion.AngleAxis(Range(-randomness, randomness), Vector3.up) * new Vector3((float)Math.Cos(rad), (float)Math.Sin(rad), 0f);
                float fade = fadeOut ? 1f - (float)i / n : 1f;
                offsets[i] = Vector3.Scale(dir, strength) * fade;
            }
        }

        static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }

        internal override void Startup() { start = transform.localPosition; }
        internal override void Apply(float eased, int loopIndex) { }
        internal override void SwapToFrom() { }

        internal override void ApplyAt(float fraction, int loopIndex)
        {
            int n = offsets.Length;
            int seg = Math.Min(n - 1, (int)(fraction * n));
            float e = Eased(fraction * n - seg);
            Vector3 from = seg == 0 ? Vector3.zero : offsets[seg - 1];
            Vector3 p = start + from + (offsets[seg] - from) * e;
            if (snapping) p = new Vector3((float)Math.Round(p.x), (float)Math.Round(p.y), (float)Math.Round(p.z));
            transform.localPosition = p;
        }
    }

    // DOTween's ease curves over 0..1 (overshoot 1.70158; elastic period 0.3, 0.45 for InOut)
    internal static class EaseManager
    {
        const float Overshoot = 1.70158f;
        const float PiOver2 = (float)(Math.PI / 2), TwoPi = (float)(Math.PI * 2);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return -(float)Math.Cos(t * PiOver2) + 1f;
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -0.5f * ((2f * t - 1f) * (2f * t - 3f) - 1f);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
                case Ease.InOutCubic: { float u = t * 2f; if (u < 1f) return 0.5f * u * u * u; u -= 2f; return 0.5f * (u * u * u + 2f); }
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: { float u = t - 1f; return -(u * u * u * u - 1f); }
                case Ease.InOutQuart: { float u = t * 2f; if (u < 1f) return 0.5f * u * u * u * u; u -= 2f; return -0.5f * (u * u * u * u - 2f); }
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: { float u = t - 1f; return u * u * u * u * u + 1f; }
                case Ease.InOutQuint: { float u = t * 2f; if (u < 1f) return 0.5f * u * u * u * u * u; u -= 2f; return 0.5f * (u * u * u * u * u + 2f); }
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1f ? 1f : -(float)Math.Pow(2, -10 * t) + 1f;
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    if (t < 0.5f) return 0.5f * (float)Math.Pow(2, 10 * (t * 2f - 1f));
                    return 0.5f * (-(float)Math.Pow(2, -10 * (t * 2f - 1f)) + 2f);
                case Ease.InCirc: return -((float)Math.Sqrt(1f - t * t) - 1f);
                case Ease.OutCirc: { float u = t - 1f; return (float)Math.Sqrt(1f - u * u); }
                case Ease.InOutCirc:
                    { float u = t * 2f; if (u < 1f) return -0.5f * ((float)Math.Sqrt(1f - u * u) - 1f); u -= 2f; return 0.5f * ((float)Math.Sqrt(1f - u * u) + 1f); }
                case Ease.InElastic:
                    {
                        if (t == 0f || t == 1f) return t;
                        float p = 0.3f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot), u = t - 1f;
                        return -(Overshoot * (float)Math.Pow(2, 10 * u) * (float)Math.Sin((u - s) * TwoPi / p));
                    }
                case Ease.OutElastic:
                    {
                        if (t == 0f || t == 1f) return t;
                        float p = 0.3f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot);
                        return Overshoot * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / p) + 1f;
                    }
                case Ease.InOutElastic:
                    {
                        if (t == 0f || t == 1f) return t;
                        float p = 0.45f, s = p / TwoPi * (float)Math.Asin(1f / Overshoot), u = t * 2f - 1f;
                        if (u < 0f) return -0.5f * (Overshoot * (float)Math.Pow(2, 10 * u) * (float)Math.Sin((u - s) * TwoPi / p));
                        return Overshoot * (float)Math.Pow(2, -10 * u) * (float)Math.Sin((u - s) * TwoPi / p) * 0.5f + 1f;
                    }
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: { float u = t - 1f; return u * u * ((Overshoot + 1f) * u + Overshoot) + 1f; }
                case Ease.InOutBack:
                    {
                        float s = Overshoot * 1.525f, u = t * 2f;
                        if (u < 1f) return 0.5f * (u * u * ((s + 1f) * u - s));
                        u -= 2f;
                        return 0.5f * (u * u * ((s + 1f) * u + s) + 2f);
                    }
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - t * 2f)) * 0.5f : OutBounce(t * 2f - 1f) * 0.5f + 0.5f;
                default: return -t * (t - 2f);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
