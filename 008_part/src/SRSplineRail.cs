using UnityEngine;

/// <summary>
/// 轨道: a rail the player rides (RailMove). Its curve runs through points, or through its own
/// children in order when no points are set; the curve is local to the rail.
/// </summary>
public class SRSplineRail : MonoBehaviour
{
    public Transform[] points;

    private ISRSpline _spline;
    public ISRSpline spline
    {
        get
        {
            if (_spline == null)
            {
                if (points == null || points.Length == 0)
                {
                    points = new Transform[transform.childCount];
                    for (int i = 0; i < points.Length; i++) points[i] = transform.GetChild(i);
                }
                _spline = SRSplineFactory.Instance.GetInstance(SRSplineType.SRCatmullRomSpline);
                _spline.UpdatePoints(points);
            }
            return _spline;
        }
    }
}
