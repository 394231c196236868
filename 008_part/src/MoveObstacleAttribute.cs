/*
 * Moves a child back and forth on a straight parent-space line between two points. When the
 * parabola mode is on and a target is set, it instead flies along a timed arc to that target. Init
 * binds the transforms, Reset returns to the start, and each UpdateMove advances one frame and
 * reports the new position through the move callback. A non-looping run stops at its end:
 * isMoveEnd blocks further moves until Reset, and the end and finish callbacks fire in that order.
 * Deserialize rebuilds the settings and resolves the arc target and trigger target under the given
 * transform.
 */
using System;
using UnityEngine;

/// <summary>
/// 两点移动: moves child from pointA to pointB (positions in its parent's space) at Speed, turning it toward
/// the way it goes by RoationSmooth; with useParaCurveMove it flies instead on a parabola to
/// paraTarget in paraCurveMoveTime, thrown up at upspeed. isLoop goes back and forth for ever;
/// otherwise the end sets isMoveEnd and calls the end and finish callbacks once. isMoveBack runs
/// the way back. With useTimeline the step follows the monster's Chronos timeline.
/// </summary>
[Serializable]
public class MoveObstacleAttribute
{
    public Transform Self;
    public Transform child;
    public Vector3 pointA;
    public Vector3 pointB;
    public Vector3 PointB;
    public float Speed = 10f;
    public float RoationSmooth = 0f;
    public ActiveType activeType;
    public float ActiveDistance = 50f;
    public bool useRealDistance = false;
    public bool isLoop = false;
    public bool isLocal = false;
    public bool useParaCurveMove = false;
    public float paraCurveMoveTime = 2f;
    public float upspeed = 10f;
    public Transform paraTarget;
    public Transform triggerTarget;
    //攻击移动不等待激活
    public bool needActive = true;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;
    [NonSerialized] public bool isMoveEnd;

    private CallBack_Vector3 moveCallBack;
    private CallBack_Void finishCallBack;
    private CallBack_Void moveEndCallBack;
    /// <summary>
    /// Flipped at each end in loop mode. It is combined with isMoveBack to pick the current target.
    /// </summary>
    private bool goBack;
    private float paraTime;
    private Vector3 paraStart;

    public void Init(Transform self, Transform child)
    {
        Self = self;
        this.child = child;
    }

    public void SetData(MoveObstacleAttribute data)
    {
        pointA = data.pointA; pointB = data.pointB; PointB = data.PointB;
        Speed = data.Speed; RoationSmooth = data.RoationSmooth;
        activeType = data.activeType; ActiveDistance = data.ActiveDistance; useRealDistance = data.useRealDistance;
        isLoop = data.isLoop; isLocal = data.isLocal;
        useParaCurveMove = data.useParaCurveMove; paraCurveMoveTime = data.paraCurveMoveTime; upspeed = data.upspeed;
        paraTarget = data.paraTarget; triggerTarget = data.triggerTarget; needActive = data.needActive;
    }

    public void SetMoveCallBac(CallBack_Vector3 callBack) { moveCallBack = callBack; }
    public void SetMoveFinishCallBack(CallBack_Void callBack) { finishCallBack = callBack; }
    public void SetMoveEndCallBack(CallBack_Void callBack) { moveEndCallBack = callBack; }

    /// <summary>回到起点重新开始</summary>
    public void Reset()
    {
        isMoveEnd = false;
        goBack = false;
        paraTime = 0f;
        if (child == null) return;
        // The arc starts from wherever the child stands in world space, while the line move snaps
        // the child back to pointA.
        if (useParaCurveMove)
            paraStart = child.position;
        else
            child.localPosition = pointA;
    }

    private float DeltaTime
    {
        get { return useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime; }
    }

    public void UpdateMove(float speedPercent = 1f, bool isMoveBack = false)
    {
        if (isMoveEnd || child == null) return;
        float dt = DeltaTime;
        if (useParaCurveMove && paraTarget != null)
        {
            // 抛物线: 水平匀速到目标，竖直按 upspeed 上抛、在 paraCurveMoveTime 时落到目标高度
            paraTime += dt * speedPercent;
            // Time normalised to 0..1. The 0.01 floor keeps a zero duration from dividing by zero.
            float t = Mathf.Clamp01(paraTime / Mathf.Max(paraCurveMoveTime, 0.01f));
            Vector3 pos = Vector3.Lerp(paraStart, paraTarget.position, t);
            // The t(1-t) bump is zero at both ends and largest halfway. With upspeed 10 and a 2 s
            // flight, the arc rises 10*2*0.25 = 5 units above the straight line at t = 0.5.
            pos.y += upspeed * paraCurveMoveTime * t * (1f - t);
            child.position = pos;
            if (moveCallBack != null) moveCallBack(pos);
            if (t >= 1f) End();
            return;
        }
        // XOR: a move-back request reverses whichever leg the loop is on. With goBack set and
        // isMoveBack true, the target is pointB again.
        bool back = isMoveBack ^ goBack;
        Vector3 target = back ? pointA : pointB;
        Vector3 from = child.position;
        // The step is Speed * speedPercent * dt, for example 10 * 1 * 0.02 = 0.2 units per frame,
        // and MoveTowards never overshoots the target.
        Vector3 next = Vector3.MoveTowards(child.localPosition, target, Speed * speedPercent * dt);
        child.localPosition = next;
        Vector3 dir = child.position - from;
        // The child turns only when RoationSmooth is above zero. The blend factor RoationSmooth *
        // dt (5 * 0.02 = 0.1) eases the facing toward the travel direction each frame.
        if (RoationSmooth > 0f && dir.sqrMagnitude > 0.0001f)
            child.rotation = Quaternion.Slerp(child.rotation, Quaternion.LookRotation(dir), Mathf.Clamp01(RoationSmooth * dt));
        if (moveCallBack != null) moveCallBack(child.position);
        // Arrival means within 0.01 units, measured in local space like the target.
        if ((next - target).sqrMagnitude < 0.0001f)
        {
            if (isLoop)
                goBack = !goBack;
            else
                End();
        }
    }

    private void End()
    {
        // Set before the callbacks run, so a callback that calls UpdateMove again returns at once.
        isMoveEnd = true;
        if (moveEndCallBack != null) moveEndCallBack();
        if (finishCallBack != null) finishCallBack();
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.SetMoveObstacleInfo(this);
        info.useRealDistance = useRealDistance;
    }

    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        pointA = info.moveStart; pointB = info.moveEnd; PointB = info.PointB;
        Speed = info.moveSpeed; RoationSmooth = info.rotationSmooth;
        activeType = (ActiveType)info.moveActiveType; ActiveDistance = info.activeDistance;
        useRealDistance = info.useRealDistance;
        isLoop = info.isLoop; isLocal = info.isLocal;
        useParaCurveMove = info.useParaCurveMove; paraCurveMoveTime = info.paraCurveMoveTime; upspeed = info.upspeed;
        if (!string.IsNullOrEmpty(info.paraTargetName))
        {
            paraTarget = ObstacleAttributeNodes.Child(trans, info.paraTargetName);
            paraTarget.localPosition = info.paraCurveMove_localPosition;
            paraTarget.localRotation = info.paraCurveMove_localRotation;
        }
        // The trigger target is resolved even when no arc target name is given.
        triggerTarget = ObstacleAttributeNodes.TriggerTarget(trans, info.triggerTargetInfo);
    }

    public void Deserialize(ObstacleContainerFieldInfo info)
    {
        pointA = info.moveStart; pointB = info.moveEnd; PointB = info.PointB;
        Speed = info.moveSpeed; RoationSmooth = info.rotationSmooth;
        // This container form carries only line-move settings. The parabola, local and
        // distance-mode fields keep their previous values.
        isLoop = info.isLoop; activeType = info.activeType; ActiveDistance = info.activeDistance;
    }

    public void DeSerialize(BaseMovePathInfo info, Transform trans)
    {
        Deserialize(info, trans);
    }

    public void DrawGizmos(Transform trans)
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(trans.TransformPoint(pointA), trans.TransformPoint(pointB));
    }
}
