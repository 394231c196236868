/*
 * Moves a parent transform's local position from `from` to `to` along a curve after a delay. Each
 * frame it also puts a chosen child back at its world position, so that child appears to stay
 * still.
 */
using UnityEngine;

public class ParentMoveAni : MonoBehaviour {

    /// <summary>
    /// 移动哪个物体
    /// </summary>
    public Transform parentTran;
    /// <summary>
    /// 指定一个不动的子物体
    /// </summary>
    public Transform childTran;

    /// <summary>
    /// 起始位置
    /// </summary>
    public Vector3 from;

    /// <summary>
    /// 结束位置
    /// </summary>
    public Vector3 to;

    /// <summary>
    /// 动画时间
    /// </summary>
    public float duration=1;

    /// <summary>
    /// 延时时间
    /// </summary>
    public float dely=0;

    /// <summary>
    /// 动画曲线
    /// </summary>
    public AnimationCurve curve;

    private Vector3 childPos;

    private float lastAniTime;

    private float aniTime;

    public void OnEnable()
    {
        // Re-enabling restarts the delay; the parent is not moved back to `from` until the first
        // animated frame.
        lastAniTime = 0;
    }

    void Update()
    {
        //计算子物体的位置
        childPos = childTran.position;

        //如果没有自己的动画曲线，则为线性匀速运动
        if (curve == null)
        {
            // A missing curve is replaced once by a linear 0-to-1 curve, giving constant speed.
            curve = AnimationCurve.Linear(0, 0, 1, 1);
        }

        if (lastAniTime >= dely)
        {
            // Time is measured from the end of the delay. With dely 0.5, duration 1 and 1.0 s
            // elapsed, the curve is sampled at 0.5, which is halfway for a linear curve.
            aniTime = lastAniTime - dely;

            // Once aniTime reaches duration the parent is no longer written, so it stays at the
            // last sampled point below t = 1.
            if ( aniTime < duration )
            {

                float f = curve.Evaluate(aniTime / duration);

                parentTran.transform.localPosition = from + (to - from) * f;

                //子物体归位
                childTran.position = childPos;
            }
        }

        lastAniTime += Time.deltaTime;
    }
}
