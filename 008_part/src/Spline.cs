using UnityEngine;

/// <summary>
/// 地面曲线: the curve of a ground's road (its points, or the ground's current track nodes when no
/// points are set), walked by distance in world space; ObjSplineRun follows it from ground to ground.
/// </summary>
public class Spline : MonoBehaviour
{
    public Transform[] points;
    [HideInInspector]
    public float lengthTotal;

    ISRSpline spline;

    public void Init()
    {
        Transform[] nodes = points;
        if (nodes == null || nodes.Length == 0)
        {
            Ground ground = GetComponent<Ground>();
            if (ground != null) nodes = ground.trackNode;
        }
        spline = SRSplineFactory.Instance.GetInstance(SRSplineType.SRCatmullRomSpline);
        Vector3[] local = new Vector3[nodes == null ? 0 : nodes.Length];
        for (int i = 0; i < local.Length; i++)
            local[i] = transform.InverseTransformPoint(nodes[i].position);
        ((SRCatmullRomSpline)spline).UpdatePoints(local);
        lengthTotal = spline.TotalLength();
    }

    public SplineTrackInfo GetPointAtDistance(float distance)
    {
        Vector3 pos;
        Quaternion rot;
        spline.GetPointAtDistance(distance, out pos, out rot);
        SplineTrackInfo info = new SplineTrackInfo();
        info.position = transform.TransformPoint(pos);
        info.rotation = transform.rotation * rot;
        info.forward = info.rotation * Vector3.forward;
        info.distance = Mathf.Clamp(distance, 0f, lengthTotal);
        return info;
    }

    public Quaternion GetQuaternionAtDistance(float distance)
    {
        return GetPointAtDistance(distance).rotation;
    }

    /// <summary>
    /// 前进方向 at distance; past total the end's direction is kept.
    /// </summary>
    public Vector3 GetForward(float distance, float total)
    {
        return GetPointAtDistance(System.Math.Min(distance, total)).forward;
    }
}
