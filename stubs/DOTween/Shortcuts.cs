// Stand-in for DG.Tweening.ShortcutExtensions (DOTween plug-in): the Transform shortcuts the game
// calls (move, local move, local move x, rotate, scale, shake) and DOKill on a component; each
// tween's target is the transform.
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, System.Func<Vector3> get, System.Action<Vector3> set, Vector3 end, float duration)
        {
            var t = new ValueTween<Vector3>(get, set, end, duration, (s, c, k) => s + c * k, (e, s) => e - s);
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            var t = new ValueTween<float>(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(x, p.y, p.z);
            }, endValue, duration, (s, c, k) => s + c * k, (e, s) => e - s);
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(new RotateTween(target, false, endValue, duration, mode) { target = target });
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return TweenManager.Add(new RotateTween(target, true, endValue, duration, mode) { target = target });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return TweenManager.Add(new ShakeTween(target, duration, strength, vibrato, randomness, snapping, fadeOut) { target = target });
        }

        // kills the tweens whose target is this component; returns how many
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
