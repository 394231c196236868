/*
 * UpdateMove accumulates time and sets child's local position to origin plus a sine height. Init
 * must run first to capture that origin, and Reset puts the child back and restarts the phase.
 */
using System;
using UnityEngine;

/// <summary>
/// 原地漂浮: child bobs up and down around where it stood, amplitude high, once every period seconds.
/// </summary>
[Serializable]
public class WaveObstacleAttribute
{
    public float amplitude = 0.5f;
    public float period = 2f;

    [NonSerialized] public Timeline timeline;
    [NonSerialized] public bool useTimeline;

    private Transform child;
    private Vector3 origin;
    private float time;

    public void Init(Transform self, Transform child)
    {
        this.child = child;
        // The origin is taken once, so later edits to child's local position are overwritten.
        origin = child.localPosition;
    }

    public void SetData(WaveObstacleAttribute data)
    {
        amplitude = data.amplitude;
        period = data.period;
    }

    public void Reset()
    {
        time = 0f;
        if (child != null) child.localPosition = origin;
    }

    public void UpdateMove()
    {
        if (child == null) return;
        time += useTimeline && timeline != null ? timeline.deltaTime : Time.deltaTime;
        // For example, with period 2 and time 0.5, the sine is sin(π/2) = 1, the full amplitude
        // up; the 0.01 floor guards a zero period.
        child.localPosition = origin + Vector3.up * amplitude * Mathf.Sin(time * 2f * Mathf.PI / Mathf.Max(period, 0.01f));
    }
}
