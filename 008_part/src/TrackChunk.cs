using System;
using UnityEngine;

/// <summary>
/// 路块: one piece of a road: its control waypoints (local to the chunk), the chunk's place in the
/// segment, and its track material. Init fills interpolatedWaypoints: resolution points for each
/// span between two control waypoints, the half widths blended along (a chunk's road stays
/// upright: isForceVerticalY is the segment's, read by RoadModelConfig for the nodes' up).
/// </summary>
[Serializable]
public class TrackChunk
{
    public int trackType;
    public bool isPipeRun;
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public TrackWaypoint[] waypoints;

    [NonSerialized]
    public TrackWaypoint[] interpolatedWaypoints;

    public void Init(int resolution, bool isForceVerticalY)
    {
        if (resolution < 1) resolution = 1;
        if (waypoints == null || waypoints.Length < 2)
        {
            interpolatedWaypoints = waypoints == null || waypoints.Length == 0 ? new TrackWaypoint[0] : new TrackWaypoint[] { Copy(waypoints[0], waypoints[0].position) };
            return;
        }
        Vector3[] control = new Vector3[waypoints.Length];
        for (int i = 0; i < control.Length; i++) control[i] = waypoints[i].position;
        interpolatedWaypoints = new TrackWaypoint[(waypoints.Length - 1) * resolution + 1];
        for (int span = 0; span < waypoints.Length - 1; span++)
        {
            for (int k = 0; k < resolution; k++)
            {
                float t = (float)k / resolution;
                Vector3 p = resolution == 1 ? control[span] : CatmullRom(control, span, t);
                TrackWaypoint wp = Copy(waypoints[span], p);
                wp.halfWidth = Mathf.Lerp(waypoints[span].halfWidth, waypoints[span + 1].halfWidth, t);
                interpolatedWaypoints[span * resolution + k] = wp;
            }
        }
        TrackWaypoint last = waypoints[waypoints.Length - 1];
        interpolatedWaypoints[interpolatedWaypoints.Length - 1] = Copy(last, last.position);
    }

    static TrackWaypoint Copy(TrackWaypoint from, Vector3 position)
    {
        TrackWaypoint wp = new TrackWaypoint();
        wp.position = position;
        wp.halfWidth = from.halfWidth;
        return wp;
    }

    static Vector3 CatmullRom(Vector3[] p, int span, float t)
    {
        Vector3 p0 = p[System.Math.Max(span - 1, 0)], p1 = p[span], p2 = p[span + 1], p3 = p[System.Math.Min(span + 2, p.Length - 1)];
        float t2 = t * t, t3 = t2 * t;
        return 0.5f * ((2f * p1) + (-p0 + p2) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (-p0 + 3f * p1 - 3f * p2 + p3) * t3);
    }
}
