using System;
using UnityEngine;

/// <summary>
/// 路径点: a point of a road's track with the half width of the road there.
/// </summary>
[Serializable]
public class TrackWaypoint
{
    public Vector3 position;
    /// <summary>
    /// 半路宽
    /// </summary>
    public float halfWidth;
}
