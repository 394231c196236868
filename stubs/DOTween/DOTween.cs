// Stand-in for DG.Tweening.DOTween and its enums (DOTween plug-in): one manager, hooked to the
// engine loop's tween step, advances every playing tween by the frame's scaled time; DOTween.To,
// Kill and Pause by target.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }

    public static class DOTween
    {
        public static void Init() { }

        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return TweenManager.Add(new ValueTween<float>(() => v, x => { v = x; setter(v); }, endValue, duration,
                (s, c, k) => s + c * k, (e, s) => e - s));
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            return TweenManager.ForTarget(targetOrId, t => t.DoKill(complete));
        }

        public static int Pause(object targetOrId)
        {
            return TweenManager.ForTarget(targetOrId, t => t.DoPause());
        }
    }

    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static int lastFrame = -1;

        // (re)hooks the manager to the loop: EngineLoop.Reset drops the hook, and the tweens of the
        // run before it (seen by the frame count going back or frames passing unhooked) are dropped
        internal static T Add<T>(T t) where T : Tween
        {
            int frame = Time.frameCount;
            if (frame < lastFrame || frame - lastFrame > 1) tweens.Clear();
            lastFrame = frame;
            EngineLoop.Tweens -= Update;
            EngineLoop.Tweens += Update;
            tweens.Add(t);
            return t;
        }

        static void Update(float scaledDt, float unscaledDt)
        {
            lastFrame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null) { t.active = false; continue; }
                if (t.playing) t.Advance(scaledDt);
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int ForTarget(object target, Action<Tween> action)
        {
            if (target == null) return 0;
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (t.active && Equals(target, t.target)) { action(t); n++; }
            return n;
        }
    }
}
