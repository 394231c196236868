// Stand-in for DG.Tweening.DOTweenAnimation (DOTween Pro component): its inspector settings make
// one tween of this transform on Awake, targeted at the game object; DOPlay, DOPlayForward,
// DOPlayBackwards, DOPause and DOKill act on the game object's tweens as DOTween Pro does.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour
    {
        public DOTweenAnimationType animationType;
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType;
        public bool isFrom;
        public bool autoPlay = true;
        public bool autoKill = true;
        public Vector3 endValueV3;
        public UnityEvent onComplete;

        void Awake()
        {
            Transform tr = transform;
            Tweener t;
            switch (animationType)
            {
                case DOTweenAnimationType.Move: t = tr.DOMove(endValueV3, duration); break;
                case DOTweenAnimationType.LocalMove: t = tr.DOLocalMove(endValueV3, duration); break;
                case DOTweenAnimationType.Rotate: t = tr.DORotate(endValueV3, duration); break;
                case DOTweenAnimationType.LocalRotate: t = tr.DOLocalRotate(endValueV3, duration); break;
                case DOTweenAnimationType.Scale: t = tr.DOScale(endValueV3, duration); break;
                // Other animation types make no tween here and their settings go unused, unlike
                // DOTween Pro, which tweens them too.
                default: return;
            }
            t.target = gameObject;
            t.autoKill = autoKill;
            t.SetDelay(delay).SetLoops(loops, loopType).SetEase(easeType);
            if (isFrom) t.From();
            if (onComplete != null) t.OnComplete(onComplete.Invoke);
            if (!autoPlay) t.DoPause();
        }

        public void DOPlay() { TweenManager.ForTarget(gameObject, t => t.DoPlay(null)); }
        public void DOPlayForward() { TweenManager.ForTarget(gameObject, t => t.DoPlay(true)); }
        public void DOPlayBackwards() { TweenManager.ForTarget(gameObject, t => t.DoPlay(false)); }
        public void DOPause() { DOTween.Pause(gameObject); }
        public void DOKill() { DOTween.Kill(gameObject); }
    }
}
