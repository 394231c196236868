/*
 * Tweens this RectTransform's size along m_type between m_start and m_final, so a RectMask2D on it
 * reveals or hides its children. init(true) grows from start to final after m_delay. init(false)
 * shrinks from final to start with no delay. Every size change also calls show to nudge z. With
 * m_auto set, enabling plays forward and disabling snaps back to the start size.
 */
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIMaskHide : MonoBehaviour
{

    /// <summary>
    /// 动画方向
    /// </summary>
    public RectTransform.Axis m_type;
    private RectTransform _rect;
    private RectTransform m_rect
    {
        get
        {
            if (_rect == null)
                _rect = transform as RectTransform;
            return _rect;
        }
    }
    /// <summary>
    /// 播放延时
    /// </summary>
    public float m_delay;
    /// <summary>
    /// 播放时间
    /// </summary>
    public float m_duration;
    /// <summary>
    /// 起始动画尺寸
    /// </summary>
    public float m_start;
    /// <summary>
    /// 最终动画尺寸
    /// </summary>
    public float m_final;
    /// <summary>
    /// 是否自动播放动画
    /// </summary>
    public bool m_auto = false;
    /// <summary>
    /// 曲线函数
    /// </summary>
    public AnimationCurve curve;
    /// <summary>
    /// 动画完成后回调
    /// </summary>
    public UnityEvent finalEvent;

    private Tweener m_tween;
    private RectMask2D _mask;
    private RectMask2D m_mask
    {
        get {
            if (_mask == null)
                _mask = GetComponent<RectMask2D>();
            return _mask;
        }
    }




    public void Awake()
    {
        // Sizes below 1 are raised to 1: a start of 0 becomes 1.
        m_start = Mathf.Max(1, m_start);
        m_final = Mathf.Max(1, m_final);
    }



    public void initStart()
    {
        if (m_tween != null)
            m_tween.Pause();
        m_rect.SetSizeWithCurrentAnchors(m_type, m_start);
        show();
    }
    public void initFinal()
    {
        if (m_tween != null)
            m_tween.Pause();
        m_rect.SetSizeWithCurrentAnchors(m_type, m_final);
        show();
    }


    /// <summary>
    /// Any running tween is paused, not killed, and the size is snapped to the tween's first value
    /// before the new tween is created.
    /// </summary>
    public Tweener init(bool isForward)
    {
        if (m_tween != null)
            m_tween.Pause();
        if (isForward)
        {
            initStart();
            m_tween = DOTween.To(v =>
            {
                m_rect.SetSizeWithCurrentAnchors(m_type, v);
                show();
            }, m_start, m_final, m_duration)
                .SetDelay(m_delay);
        }
        else {
            initFinal();
            m_tween = DOTween.To(v =>
            {
                m_rect.SetSizeWithCurrentAnchors(m_type, v);
                show();
            }, m_final, m_start, m_duration);
        }
        
        if (curve != null)
            m_tween.SetEase(curve);
        // finalEvent fires when the tween completes a step, including the end of a single play.
        m_tween.OnStepComplete(OnAniOver);
        return m_tween;
    }



    private bool m_isAdd = true;
    /// <summary>
    /// layer微调 防止出现坑爹蒙版消失问题
    /// </summary>
    private void show()
    {
        // Alternates between +1 and -1, so after an even number of calls z is back where it
        // started.
        Vector3 pos = m_rect.localPosition;
        if (m_isAdd)
            pos.z += 1;
        else
            pos.z -= 1;
        m_rect.localPosition = pos;
        m_isAdd = !m_isAdd;
    }


    public void OnEnable()
    {
        if(m_auto)
            init(true);
    }

    public void OnDisable()
    {
        // Returns the mask to its start size so the next enable plays from the beginning.
        if(m_auto)
            initStart();
    }


    private void OnAniOver()
    {
        if (finalEvent != null)
            finalEvent.Invoke();
    }
}
