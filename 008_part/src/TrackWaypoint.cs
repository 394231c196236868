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
    /// <summary>
    /// 世界坐标: the point in the world once its chunk and segment are placed (worked out by the
    /// reader, not stored)
    /// </summary>
    [NonSerialized]
    public Vector3 ModelPosition;
}
