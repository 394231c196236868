// Stand-in for DG.Tweening.TweenSettingsExtensions and TweenExtensions (DOTween plug-in): the
// settings and controls the game chains on its tweens.
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// SetLoops and SetDelay take effect here whenever the tween is still active, unlike DOTween,
    /// which ignores both once the tween has started.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.loops = loops < -1 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.ease = ease;
            t.useCurve = false;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.curve = animCurve;
            t.useCurve = true;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onComplete = action;
            return t;
        }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStepComplete = action;
            return t;
        }

        // turns the tween into a FROM tween: the target jumps to the end value now and the tween
        // runs back to the value it had
        public static T From<T>(this T t) where T : Tweener
        {
            if (t == null || !t.active) return t;
            t.MakeFrom();
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null) t.DoKill(complete);
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1f)
        {
            if (t != null) t.DoRestart(includeDelay, changeDelayTo);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.DoPause();
            return t;
        }
    }
}
