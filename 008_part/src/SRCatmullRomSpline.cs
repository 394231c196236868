/*
 * UpdatePoints turns the control points into a dense polyline of samples with running distances.
 * GetPointAtDistance walks that table to interpolate a position and a facing. TotalLength is the
 * last running distance, so it is the polyline's length, never more than the true curve's.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Catmull-Rom 曲线: passes through every point; the ends repeat their point as the outer control
/// point. Lengths come from a table of SAMPLES straight pieces per span.
/// </summary>
public class SRCatmullRomSpline : ISRSpline
{
    const int SAMPLES = 16;

    Vector3[] points = new Vector3[0];
    // distances[i] is the length from the start to sample i; sample i lies in span i / SAMPLES.
    List<float> distances = new List<float>();
    List<Vector3> samples = new List<Vector3>();

    public void UpdatePoints(Transform[] points)
    {
        List<Vector3> list = new List<Vector3>();
        for (int i = 0; i < points.Length; i++)
        {
            // Null entries are skipped. Local positions place the curve in the rail's own space.
            if (points[i] != null) list.Add(points[i].localPosition);
        }
        UpdatePoints(list.ToArray());
    }

    public void UpdatePoints(Vector3[] points)
    {
        this.points = points;
        samples.Clear();
        distances.Clear();
        // With no points the tables stay empty; a single point yields one sample and no spans.
        if (points.Length == 0) return;
        samples.Add(points[0]);
        distances.Add(0f);
        // n points give (n - 1) * SAMPLES + 1 samples; for example, 3 points give 33.
        for (int span = 0; span < points.Length - 1; span++)
        {
            for (int k = 1; k <= SAMPLES; k++)
            {
                Vector3 p = GetPoint(span, (float)k / SAMPLES);
                distances.Add(distances[distances.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p));
                samples.Add(p);
            }
        }
    }

    public float TotalLength()
    {
        return distances.Count == 0 ? 0f : distances[distances.Count - 1];
    }

    public void GetPointAtDistance(float distance, out Vector3 point, out Quaternion rotation)
    {
        rotation = Quaternion.identity;
        if (samples.Count == 0)
        {
            point = Vector3.zero;
            return;
        }
        if (samples.Count == 1)
        {
            point = samples[0];
            return;
        }
        distance = Mathf.Clamp(distance, 0f, TotalLength());
        int i = 1;
        while (i < distances.Count - 1 && distances[i] < distance) i++;
        float len = distances[i] - distances[i - 1];
        // A zero-length piece, where points repeat, gives t 0 instead of dividing by zero.
        float t = len > 0f ? (distance - distances[i - 1]) / len : 0f;
        point = Vector3.Lerp(samples[i - 1], samples[i], t);
        Vector3 forward = samples[i] - samples[i - 1];
        if (forward.sqrMagnitude > 0f)
            rotation = Quaternion.LookRotation(forward, Vector3.up);
    }

    Vector3 GetPoint(int span, float t)
    {
        // Clamped indices make each end point its own outer control point.
        Vector3 p0 = points[System.Math.Max(span - 1, 0)];
        Vector3 p1 = points[span];
        Vector3 p2 = points[span + 1];
        Vector3 p3 = points[System.Math.Min(span + 2, points.Length - 1)];
        float t2 = t * t, t3 = t2 * t;
        // The uniform Catmull-Rom form gives p1 at t = 0 and p2 at t = 1, so the curve passes
        // through every point.
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
    }
}
