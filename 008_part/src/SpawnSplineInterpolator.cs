using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 收集物曲线插值: key points at times; a position between two keys follows a Catmull-Rom (Hermite)
/// curve through the points (the end keys repeat as their outer neighbours), a rotation is
/// interpolated between the keys' rotations. Before the first key gives the first, past the last
/// gives the last.
/// </summary>
public class SpawnSplineInterpolator
{
    private readonly List<Vector3> points = new List<Vector3>();
    private readonly List<Quaternion> rots = new List<Quaternion>();
    private readonly List<float> times = new List<float>();
    private bool rotations;

    public void Reset()
    {
        points.Clear();
        rots.Clear();
        times.Clear();
    }

    public void AddPoint(Vector3 pos, Quaternion rot, float time)
    {
        points.Add(pos);
        rots.Add(rot);
        times.Add(time);
    }

    public void StartInterpolation(bool rotations)
    {
        this.rotations = rotations;
    }

    public Vector3 GetHermiteAtTime(float time)
    {
        if (points.Count == 0) return Vector3.zero;
        float u;
        int i = Span(time, out u);
        if (i < 0) return points[0];
        if (i >= points.Count - 1) return points[points.Count - 1];
        Vector3 p0 = points[System.Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[System.Math.Min(i + 2, points.Count - 1)];
        Vector3 t1 = 0.5f * (p2 - p0);
        Vector3 t2 = 0.5f * (p3 - p1);
        float u2 = u * u, u3 = u2 * u;
        return (2f * u3 - 3f * u2 + 1f) * p1 + (u3 - 2f * u2 + u) * t1 + (-2f * u3 + 3f * u2) * p2 + (u3 - u2) * t2;
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        if (rots.Count == 0) return Quaternion.identity;
        float u;
        int i = Span(time, out u);
        if (!rotations || i < 0) return rots[0];
        if (i >= rots.Count - 1) return rots[rots.Count - 1];
        return Quaternion.Slerp(rots[i], rots[i + 1], u);
    }

    /// <summary>
    /// The span that holds the time (-1 before the first key, the last index past the last) and the
    /// place in it, 0..1.
    /// </summary>
    private int Span(float time, out float u)
    {
        u = 0f;
        if (time < times[0]) return -1;
        for (int i = 0; i < times.Count - 1; i++)
        {
            if (time < times[i + 1])
            {
                u = (time - times[i]) / (times[i + 1] - times[i]);
                return i;
            }
        }
        u = 1f;
        return times.Count - 1;
    }
}
