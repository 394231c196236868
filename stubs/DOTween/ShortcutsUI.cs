// Stand-in for DG.Tweening.DOTweenModuleUI (DOTween plug-in, UI module): DOColor on Image and
// Text, tweening Graphic.color; the tween's target is the Image or Text.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        static Tweener ColorTween(Object target, System.Func<Color> get, System.Action<Color> set, Color end, float duration)
        {
            var t = new ValueTween<Color>(get, set, end, duration, (s, c, k) => s + c * k,
                (e, s) => new Color(e.r - s.r, e.g - s.g, e.b - s.b, e.a - s.a));
            t.target = target;
            return TweenManager.Add(t);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return ColorTween(target, () => target.color, c => target.color = c, endValue, duration);
        }
    }
}
