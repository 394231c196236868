using UnityEngine;

/// <summary>
/// 曲线上的一点: where a distance along a ground's Spline lands, in world space.
/// </summary>
public class SplineTrackInfo
{
    public Vector3 position;
    public Quaternion rotation;
    public Vector3 forward;
    public float distance;
}
