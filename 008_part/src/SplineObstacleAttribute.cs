/*
 * Reset rebuilds the curve as time keys from the guide points' current world positions. It must
 * follow Init and SetData or Deserialize, because UpdateMove does nothing while duration is 0.
 * Each UpdateMove turns world speed into curve time through the chord length, places child, and
 * reports its position to moveCallBack. At a non-looping end it fires the end callbacks. With
 * useTimeline set, the timeline's deltaTime replaces Unity's.
 */
using System;
using UnityEngine;

/// <summary>
/// 曲线移动: moves child along a Catmull-Rom curve through the guide points mTransforms at speed
/// (units a second), facing along the curve (TANGENT) or turning as the points do (NODE). AutoClose
/// closes the curve back to the first point; isLoop runs it again and again, otherwise the end sets
/// isMoveEnd and calls the end and finish callbacks once. isMoveBack runs it backwards.
/// </summary>
[Serializable]
public class SplineObstacleAttribute
{
    public Transform[] mTransforms;
    public float speed = 10f;
    public bool isLoop = false;
    public bool AutoClose = false;
    public bool isLocal = false;
    public ObstacleOrientationMode rotType = ObstacleOrientationMode.TANGENT;
    public ActiveType activeType;
    public float ActiveDistance = 50f;
    public bool useRealDistance = false;
    public Transform triggerTarget;
    //攻击移动不等待激活
    public bool needActive = true;
    public bool drawGizmos = true;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;
    /// <summary>
    /// Once set, UpdateMove returns at once until Reset clears it, so the end callbacks fire a
    /// single time.
    /// </summary>
    [NonSerialized] public bool isMoveEnd;

    private Transform self;
    private Transform child;
    private SpawnSplineInterpolator interpolator = new SpawnSplineInterpolator();
    private float duration;     //曲线段数
    private float length;       //曲线近似长度
    private float curTime;
    private CallBack_Vector3 moveCallBack;
    private CallBack_Void finishCallBack;
    private CallBack_Void moveEndCallBack;

    /// <summary>
    /// Reset and UpdateMove only move child, so this must run before them.
    /// </summary>
    public void Init(Transform self, Transform child)
    {
        this.self = self;
        this.child = child;
    }

    public void SetData(SplineObstacleAttribute data)
    {
        mTransforms = data.mTransforms; speed = data.speed; isLoop = data.isLoop; AutoClose = data.AutoClose;
        isLocal = data.isLocal; rotType = data.rotType; activeType = data.activeType;
        ActiveDistance = data.ActiveDistance; useRealDistance = data.useRealDistance;
        triggerTarget = data.triggerTarget; needActive = data.needActive; drawGizmos = data.drawGizmos;
    }

    public void SetMoveCallBac(CallBack_Vector3 callBack) { moveCallBack = callBack; }
    public void SetMoveFinishCallBack(CallBack_Void callBack) { finishCallBack = callBack; }
    public void SetMoveEndCallBack(CallBack_Void callBack) { moveEndCallBack = callBack; }

    /// <summary>按引导点当前的位置重建曲线，回到起点</summary>
    public void Reset()
    {
        isMoveEnd = false;
        curTime = 0f;
        interpolator.Reset();
        duration = 0f;
        length = 0f;
        if (mTransforms == null || mTransforms.Length == 0) return;
        // AutoClose appends the first node again as one extra key. For example, 4 nodes give count
        // 5, keys 0..4 with key 4 at mTransforms[0], duration 4, and length also covers the 3→0
        // segment.
        int count = mTransforms.Length + (AutoClose ? 1 : 0);
        for (int i = 0; i < count; i++)
        {
            Transform node = mTransforms[i % mTransforms.Length];
            interpolator.AddPoint(node.position, node.rotation, i);
            if (i > 0) length += Vector3.Distance(mTransforms[(i - 1) % mTransforms.Length].position, node.position);
        }
        // A single node without AutoClose gives 0 here, which leaves the child fixed.
        duration = count - 1;
        interpolator.StartInterpolation(true);
        if (child != null)
        {
            // Snapping child to the start means the first TANGENT heading is measured from the
            // curve's start, not from wherever child was.
            child.position = interpolator.GetHermiteAtTime(0f);
            if (rotType == ObstacleOrientationMode.NODE)
                child.rotation = interpolator.GetQuaternionAtTime(0f);
        }
    }

    private float DeltaTime
    {
        get { return useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime; }
    }

    public void UpdateMove(float speedPercent = 1f, bool isMoveBack = false)
    {
        if (isMoveEnd || child == null || duration <= 0f) return;
        // For example, with length 40, duration 4, speed 10, speedPercent 0.5 and dt 0.1, the step
        // is 10·0.5·0.1/40·4 = 0.05 time units.
        float step = speed * speedPercent * DeltaTime / Mathf.Max(length, 0.01f) * duration;
        // The position before the move is kept so Place can face along the actual motion.
        Vector3 from = child.position;
        curTime += isMoveBack ? -step : step;
        bool end = isMoveBack ? curTime <= 0f : curTime >= duration;
        // A looping run carries the overshoot over. Going forward, 4.03 with duration 4 becomes
        // 0.03; going back, -0.02 becomes 3.98. Only one wrap is made, and the clamp below catches
        // anything larger.
        if (end && isLoop)
        {
            curTime = isMoveBack ? curTime + duration : curTime - duration;
            end = false;
        }
        // The clamp leaves a non-looping run exactly on its end point.
        curTime = Mathf.Clamp(curTime, 0f, duration);
        Place(curTime, from);
        if (moveCallBack != null) moveCallBack(child.position);
        if (end)
        {
            isMoveEnd = true;
            // The end callback is called before the finish callback.
            if (moveEndCallBack != null) moveEndCallBack();
            if (finishCallBack != null) finishCallBack();
        }
    }

    /// <summary>
    /// In TANGENT mode child faces from the previous position to the new one, so moving backwards
    /// turns it around. Moves shorter than 0.01 units keep the old rotation, which keeps
    /// LookRotation away from a near-zero vector.
    /// </summary>
    private void Place(float time, Vector3 from)
    {
        Vector3 pos = interpolator.GetHermiteAtTime(time);
        child.position = pos;
        if (rotType == ObstacleOrientationMode.NODE)
            child.rotation = interpolator.GetQuaternionAtTime(time);
        else if ((pos - from).sqrMagnitude > 0.0001f)
            child.rotation = Quaternion.LookRotation(pos - from);
    }

    /// <summary>
    /// SetSplineObstacleInfo writes the bulk of the settings, and the two lines after it also set
    /// rotation mode and useRealDistance.
    /// </summary>
    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.SetSplineObstacleInfo(this);
        info.RotType = (int)rotType;
        info.useRealDistance = useRealDistance;
    }

    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        isLoop = info.isLoop; AutoClose = info.AutoClose; speed = info.moveSpeed;
        activeType = (ActiveType)info.moveActiveType; ActiveDistance = info.activeDistance;
        useRealDistance = info.useRealDistance; isLocal = info.isLocal;
        rotType = (ObstacleOrientationMode)info.RotType;
        mTransforms = ObstacleAttributeNodes.Nodes(trans, "node", info.splineNodePos, info.splineNodeRot);
        triggerTarget = ObstacleAttributeNodes.TriggerTarget(trans, info.triggerTargetInfo);
    }

    /// <summary>
    /// The container form reads no useRealDistance, isLocal or triggerTarget, so those keep their
    /// earlier values.
    /// </summary>
    public void Deserialize(ObstacleContainerFieldInfo info, Transform trans)
    {
        isLoop = info.isLoop; AutoClose = info.AutoClose; speed = info.moveSpeed;
        activeType = info.activeType; ActiveDistance = info.activeDistance;
        rotType = (ObstacleOrientationMode)info.RotType;
        mTransforms = ObstacleAttributeNodes.Nodes(trans, "node", info.splineNodePos, info.splineNodeRot);
    }

    public void DeSerialize(BaseMovePathInfo info, Transform trans)
    {
        Deserialize(info, trans);
    }

    /// <summary>
    /// This draws straight lines between guide points, not the curve, and no closing segment for
    /// AutoClose; missing nodes are skipped.
    /// </summary>
    public void DrawGizmos(Transform trans)
    {
        if (!drawGizmos || mTransforms == null) return;
        Gizmos.color = Color.green;
        for (int i = 1; i < mTransforms.Length; i++)
            if (mTransforms[i - 1] != null && mTransforms[i] != null)
                Gizmos.DrawLine(mTransforms[i - 1].position, mTransforms[i].position);
    }
}
