/*
 * Steps a child straight toward a target transform in world space on each UpdateMove. It turns the
 * child to face the target first, then moves it by speed times the frame step, taken from the
 * timeline or from Time.deltaTime.
 */
using System;
using UnityEngine;

/// <summary>
/// 向目标移动: child heads for target at speed, facing it; with no target it stays.
/// </summary>
[Serializable]
public class MoveToTargetAttribute
{
    public Transform target;
    public float speed = 10f;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;

    private Transform child;

    public void Init(Transform self, Transform child)
    {
        this.child = child;
    }

    public void SetData(MoveToTargetAttribute data)
    {
        target = data.target;
        speed = data.speed;
    }

    public void UpdateMove(float speedPercent = 1f)
    {
        if (child == null || target == null) return;
        float dt = useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime;
        Vector3 dir = target.position - child.position;
        if (dir.sqrMagnitude > 0.0001f)
            child.rotation = Quaternion.LookRotation(dir);
        // MoveTowards stops on the target, so the child then sits there, and no end flag is
        // raised.
        child.position = Vector3.MoveTowards(child.position, target.position, speed * speedPercent * dt);
    }
}
