/*
 * Moves child around a fixed center on the horizontal plane on each UpdateMove call. The center is
 * captured from Self at Init or Reset, not followed every frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 圆形移动: child circles Self's position at radius, angleSpeed degrees a second, clockwise or
/// not, facing along the circle.
/// </summary>
[Serializable]
public class CircleAttribute
{
    public Transform Self;
    public Transform child;
    public float radius = 5f;
    public float angleSpeed = 90f;
    public CircleMoveType moveType = CircleMoveType.顺时针;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;

    private Vector3 center;
    private float angle;

    public void Init(Transform self, Transform child)
    {
        Self = self;
        this.child = child;
        // The center is a snapshot, so moving Self afterwards shifts the circle only after Reset.
        center = self.position;
    }

    public void SetData(CircleAttribute data)
    {
        radius = data.radius;
        angleSpeed = data.angleSpeed;
        moveType = data.moveType;
    }

    public void Reset()
    {
        angle = 0f;
        if (Self != null) center = Self.position;
    }

    public void UpdateMove(float speedPercent = 1f)
    {
        if (child == null) return;
        // Timeline time is used only when useTimeline is set and a timeline is assigned.
        float dt = useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime;
        angle += (moveType == CircleMoveType.顺时针 ? 1f : -1f) * angleSpeed * speedPercent * dt;
        // At angle 0 the child sits radius along world forward; with radius 5 and angle 90 the
        // offset is (5, 0, 0).
        Vector3 offset = Quaternion.Euler(0f, angle, 0f) * (Vector3.forward * radius);
        Vector3 pos = center + offset;
        Vector3 dir = pos - child.position;
        child.position = pos;
        // Faces along the step just taken; a near-zero step, as with speedPercent 0, keeps the old
        // rotation.
        if (dir.sqrMagnitude > 0.0001f)
            child.rotation = Quaternion.LookRotation(dir);
    }

    public void DrawGizmos(Transform trans)
    {
        Gizmos.color = Color.magenta;
        Gizmos.DrawWireCube(trans.position, Vector3.one * radius * 2f);
    }
}
