using UnityEngine;

/// <summary>
/// 曲线接口: a curve through a row of points, walked by distance along it. Points are taken in the
/// local space of their parent (a rail or a ground), and so are the points it gives back.
/// </summary>
public interface ISRSpline
{
    void UpdatePoints(Transform[] points);

    /// <summary>
    /// 曲线总长
    /// </summary>
    float TotalLength();

    /// <summary>
    /// 曲线上距起点 distance 处的点和朝向 (the curve's forward, up kept upright); distance is
    /// clamped to 0..TotalLength.
    /// </summary>
    void GetPointAtDistance(float distance, out Vector3 point, out Quaternion rotation);
}
