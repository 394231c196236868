/*
 * Tweens this object with DOTween each time it is enabled. aniType chooses local position, scale,
 * local rotation, or an Image's alpha or RGB, and StartAni snaps the object to from before
 * tweening toward to. Loops, delay and an ease taken from aniCurve or path are applied to the
 * single tween it keeps. PlayForward and PlayReverse set the direction and rebuild the tween, and
 * StopAni kills it where it stands. finalEvent fires through OnStepComplete, so it runs after
 * every loop step, not only at the end.
 */
using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;

using UnityEngine.Events;
/// <summary>
/// 动画控制器
/// (修改记录：6.16将位置改为anchorPosition)
/// </summary>
public class SimpleTweenAni : MonoBehaviour {

    /// <summary>
    /// from and to are read as a position, a scale, Euler angles, an alpha in x, or RGB in x, y, z,
    /// depending on this value.
    /// </summary>
    public StaType aniType = StaType.位置;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;
    /// <summary>
    /// Once loopTime is above 1, or -1 for endless looping in DOTween, loopType decides whether
    /// each loop restarts, goes back and forth, or builds on the last one.
    /// </summary>
    public LoopType loopType;
    //动画播放次数
    public int loopTime = 1;
    /// <summary>
    /// 时长
    /// </summary>
    public float duration = 1f;

    /// <summary>
    /// 延迟时间
    /// </summary>
    public float delay = 0f;
    //动画类型
    public Ease path = Ease.Linear;

    public bool isUseCurve = false;

    public AnimationCurve aniCurve;

    private Tweener tween;

    public UnityEvent finalEvent;

    /// <summary>
    /// It is set nowhere else in this class, so every start first snaps the object to from.
    /// </summary>
    private bool setFrom = true;

    /// <summary>
    /// False makes the next start play from to back toward from.
    /// </summary>
    private bool isForward = true;
    //旋转的模式
    public RotateMode rotateModel;

    void OnEnable()
    {
        StartAni();
    }

    void StartAni()
    {

        // Drops the tween from an earlier start before a new one is built.
        if (tween != null) {
            tween.Kill();
            tween.Restart();
        }

        switch (aniType)
        {
            case StaType.位置:

                // The anchored path is used only when the object has both a RectTransform and a
                // parent; otherwise from and to are plain local positions.
                if (base.gameObject.GetComponent<RectTransform>() != null && base.gameObject.transform.parent != null)
                {
                    RectTransform curTran = base.gameObject.GetComponent<RectTransform>();

                    //如果是一个Rectransform对象，则使用锚点坐标为基准
                    if (setFrom)
                    {
                        // The gap between localPosition and anchoredPosition depends on the
                        // anchors and the parent's rect, so this turns an anchored from into a
                        // local position. With anchoredPosition (100, 0), localPosition (300, 50)
                        // and from (0, 0), localPosition becomes (200, 50).
                        this.transform.localPosition = from - (Vector3)curTran.anchoredPosition + this.transform.localPosition;
                    }

                    // It is read after the snap above, so the same gap turns to into a local
                    // target: to (50, 0) gives (250, 50) in that example.
                    tween = this.transform.DOLocalMove(to - (Vector3)curTran.anchoredPosition + this.transform.localPosition, duration)
                                                    .SetLoops(loopTime, loopType)
                                                    .OnStepComplete(OnAniOver)
                                                    .SetDelay(delay);
                }
                else
                {

                    //非锚点坐标的情况
                    if (setFrom)
                    {
                        this.transform.localPosition = from;
                    }

                    tween = this.transform.DOLocalMove(to, duration)
                                    .SetLoops(loopTime, loopType)
                                    .OnStepComplete(OnAniOver)
                                    .SetDelay(delay);
                }

                break;


            case StaType.缩放:
                if (setFrom)
                {
                    this.transform.localScale = from;
                }
                tween = this.transform.DOScale(to, duration)
                                .SetLoops(loopTime, loopType)
                                .OnStepComplete(OnAniOver)
                                .SetDelay(delay);
               
                break;

            case StaType.旋转:
                if (setFrom)
                {
                    this.transform.localRotation = Quaternion.Euler(from);
                }
                tween = this.transform.DOLocalRotate(to, duration, rotateModel)
                                .SetLoops(loopTime, loopType)
                                .OnStepComplete(OnAniOver)
                                .SetDelay(delay);
                break;


            case StaType.透明:

                Image tempImg = base.gameObject.GetComponent<Image>();

                if (tempImg == null)
                {
                    // Without an Image, no new tween is built for the alpha case.
                    break;
                }

                if (setFrom)
                {
                    // Only alpha changes here, taken from from.x and to.x; the Image's RGB is
                    // kept.
                    tempImg.color = new Color(tempImg.color.r, tempImg.color.g, tempImg.color.b, from.x);
                }

                Color toColor = new Color(tempImg.color.r, tempImg.color.g, tempImg.color.b, to.x);

                tween = tempImg.DOColor(toColor, duration)
                                .SetLoops(loopTime, loopType)
                                .OnStepComplete(OnAniOver)
                                .SetDelay(delay);
                break;

            case StaType.颜色:

                Image tempImg1 = base.gameObject.GetComponent<Image>();

                if (tempImg1 == null)
                {
                    break;
                }

                if (setFrom)
                {
                    // Here from and to supply RGB, and the Image's current alpha is kept.
                    tempImg1.color = new Color(from.x, from.y, from.z, tempImg1.color.a);
                }
                                                
                Color toColor1 = new Color(to.x, to.y, to.z, tempImg1.color.a);

                tween = tempImg1.DOColor(toColor1, duration)
                                            .SetLoops(loopTime, loopType)
                                            .OnStepComplete(OnAniOver)
                                            .SetDelay(delay);

                break;
        }

        if (tween == null)
        {
            return;
        }

        if (isUseCurve)
        {
            // With a curve, the curve's value at each moment sets how far along from-to-to the
            // tween is.
            tween.SetEase(aniCurve);
        }
        else
        {
            tween.SetEase(path);
        }

        if (!isForward)
        {
            // From() makes the tween start at the end value it was built with and move back to the
            // value the object has now, which is from after the snap.
            tween.From();
        }
    }

    /// <summary>
    /// 反向播放
    /// </summary>
    [ContextMenu("倒序播放")]
    public void PlayReverse()
    {
        isForward = false;
        StartAni();
    }

    [ContextMenu("正序播放")]
    public void PlayForward()
    {
        isForward = true;
        StartAni();
    }

    /// <summary>
    /// 停止动画
    /// </summary>
    [ContextMenu("停止动画")]
    public void StopAni()
    {
        // Kill(false) stops without jumping to the end, so the object stays where it is and no
        // further finalEvent fires.
        tween.Kill(false);
    }

    private void OnAniOver() {

        //动画播放结束的回掉
        if (finalEvent != null) {
            finalEvent.Invoke();
        }
    }
}
