/*
 * Moves a child along a chain of parent-space points, one target point at a time, by speed times
 * the frame step on each UpdateMove. Reset must come first: it places the child on the first point
 * and makes the second point the next target. The obstacle info round-trip copies the points,
 * speed and activation settings.
 */
using System;
using UnityEngine;

/// <summary>
/// 折线移动: moves child straight from point to point through points (in its parent's space) at
/// speed; after the last point isMoveEnd is set.
/// </summary>
[Serializable]
public class LineMoveObstacleAttribute
{
    public Vector3[] points;
    public float speed = 10f;
    public float ActiveDistance = 50f;
    public bool useRealDistance = false;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;
    [NonSerialized] public bool isMoveEnd;

    private Transform child;
    private int nextIndex;

    public void Init(Transform self, Transform child)
    {
        this.child = child;
    }

    public void SetData(LineMoveObstacleAttribute data)
    {
        points = data.points; speed = data.speed; ActiveDistance = data.ActiveDistance; useRealDistance = data.useRealDistance;
    }

    public void Reset()
    {
        isMoveEnd = false;
        // Starts at 1 because the child already stands on points[0]. Without a Reset the index is
        // 0, so the child first heads to points[0].
        nextIndex = 1;
        if (child != null && points != null && points.Length > 0)
            child.localPosition = points[0];
    }

    public void UpdateMove(float speedPercent = 1f)
    {
        if (isMoveEnd || child == null || points == null) return;
        // With zero or one point, the first call ends the move without moving the child.
        if (nextIndex >= points.Length)
        {
            isMoveEnd = true;
            return;
        }
        float dt = useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime;
        Vector3 target = points[nextIndex];
        // The move happens in local space, but LookRotation needs a world direction, so the world
        // positions before and after the step are compared.
        Vector3 from = child.position;
        child.localPosition = Vector3.MoveTowards(child.localPosition, target, speed * speedPercent * dt);
        Vector3 dir = child.position - from;
        if (dir.sqrMagnitude > 0.0001f)
            child.rotation = Quaternion.LookRotation(dir);
        // MoveTowards stops exactly on the target, so being within 0.01 units counts as arrived.
        // At speed 10 and a 0.02 s frame the step is 0.2 units.
        if ((child.localPosition - target).sqrMagnitude < 0.0001f)
        {
            nextIndex++;
            if (nextIndex >= points.Length) isMoveEnd = true;
        }
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.splineNodePos = points;
        info.moveSpeed = speed;
        info.activeDistance = ActiveDistance;
        info.useRealDistance = useRealDistance;
    }

    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        points = info.splineNodePos;
        speed = info.moveSpeed;
        ActiveDistance = info.activeDistance;
        useRealDistance = info.useRealDistance;
    }

    public void DeSerialize(BaseMovePathInfo info, Transform trans)
    {
        Deserialize(info, trans);
    }

    public void DrawGizmos(Transform trans)
    {
        if (points == null) return;
        Gizmos.color = Color.cyan;
        for (int i = 1; i < points.Length; i++)
            Gizmos.DrawLine(trans.TransformPoint(points[i - 1]), trans.TransformPoint(points[i]));
    }
}
