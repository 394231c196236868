/*
 * Builds one DOTween tween for this object each time it is enabled. aniType picks local position,
 * scale, local rotation, or an Image's alpha or RGB, and StartAni snaps the object to from, then
 * tweens it to to with loops, delay and an ease. isUseCurve is on by default, so curve shapes the
 * motion unless it is switched off and path is used instead. PlayForward and PlayReverse set the
 * direction and rebuild the tween. finalEvent fires after each loop step through OnStepComplete.
 */
using UnityEngine;

using DG.Tweening;

using UnityEngine.UI;

using UnityEngine.Events;

/// <summary>
/// 默认使用AnimationCurve的DOTween动画
/// 无特殊动画需求的建议使用SimpleTweenAni
/// </summary>
public class SimpleTweenAni_Curve : MonoBehaviour {

    public StaType aniType = StaType.位置;
    /// <summary>
    /// True eases by curve; false uses the built-in ease in path.
    /// </summary>
    public bool isUseCurve = true;
    public Vector3 from = Vector3.zero;
    public Vector3 to = Vector3.zero;
    /// <summary>
    /// Applies once loopTime is above 1, or -1, which DOTween treats as endless looping.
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

    public AnimationCurve curve;

    private Tweener tween;

    public UnityEvent finalEvent;

    /// <summary>
    /// It is set nowhere else in this class, so every start first applies from.
    /// </summary>
    private bool setFrom = true;

    private bool isForward = true;
    //旋转的模式
    public RotateMode rotateMode;

    void OnEnable()
    {
        StartAni();
    }

    void StartAni()
    {
        if (tween != null)
        {
            tween.Kill();
            // The old tween is killed and cleared, so if no case below builds a new one, the check
            // after the switch ends the method.
            tween = null;
        }

        switch (aniType)
        {
            case StaType.位置:

                // Any object with a RectTransform takes the anchored path here, even one without a
                // parent.
                if (base.gameObject.GetComponent<RectTransform>() != null)
                {
                    RectTransform curTran = base.gameObject.GetComponent<RectTransform>();

                    //如果是一个Rectransform对象，则使用锚点坐标为基准
                    if (setFrom)
                    {
                        // The gap between localPosition and anchoredPosition depends on the
                        // anchors and the parent's rect, so this turns an anchored from into a
                        // local position. localPosition (0, 0), anchoredPosition (-40, 20) and
                        // from (10, 10) give (50, -10).
                        this.transform.localPosition = from - (Vector3)curTran.anchoredPosition + this.transform.localPosition;
                    }

                    // It is computed after the snap, so to is converted with the same gap.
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
                // DOLocalRotate tweens local rotation, matching how `from` sets local rotation.
                tween = this.transform.DOLocalRotate(to, duration, rotateMode)
                                .SetLoops(loopTime, loopType)
                                .OnStepComplete(OnAniOver)
                                .SetDelay(delay);
                break;


            case StaType.透明:

                Image tempImg = base.gameObject.GetComponent<Image>();

                if (tempImg == null)
                {
                    break;
                }

                if (setFrom)
                {
                    // from.x and to.x are alpha values; RGB stays as the Image has it.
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
                    // RGB comes from x, y, z of from and to; the Image's alpha is kept.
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
            tween.SetEase(curve);
        }
        else
        {
            tween.SetEase(path);
        }

        if (!isForward)
        {
            // From() starts the tween at the end value it was built with and moves back to the
            // current value, which is from after the snap.
            tween.From();
        }
    }

	/// <summary>
    /// 倒序播放
    /// </summary>
    [ContextMenu("倒序播放")]
    public void PlayReverse()
    {
        this.isForward = false;
        this.StartAni();
    }

	/// <summary>
    /// 正序播放
    /// </summary>
    [ContextMenu("正序播放")]
    public void PlayForward()
    {
        this.isForward = true;
        this.StartAni();
    }

    /// <summary>
    /// Runs after every loop step, since it is hooked up with OnStepComplete.
    /// </summary>
    private void OnAniOver()
    {

        //动画播放结束的回掉
        if (finalEvent != null)
        {
            finalEvent.Invoke();
        }
    }
}
