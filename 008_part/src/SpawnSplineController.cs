using UnityEngine;

/// <summary>
/// 收集物曲线: the curve a coin line is laid on, through its control points' world positions, one
/// time unit per span, so Duration is the number of spans; times 0..Duration walk the line.
/// </summary>
public class SpawnSplineController
{
    public Transform[] mTransforms;
    public bool drawGizmos = true;
    public float Duration;

    private SpawnSplineInterpolator interpolator = new SpawnSplineInterpolator();

    public void SetupSplineController(Transform[] trans)
    {
        mTransforms = trans;
        Setup(true, interpolator);
    }

    /// <summary>
    /// Puts the control points into the interpolator as keys 0, 1, 2 …; later reads go through it.
    /// </summary>
    public void Setup(bool rotations, SpawnSplineInterpolator interp)
    {
        interpolator = interp;
        interpolator.Reset();
        Duration = 0f;
        if (mTransforms == null) return;
        for (int i = 0; i < mTransforms.Length; i++)
        {
            interpolator.AddPoint(mTransforms[i].position, mTransforms[i].rotation, i);
        }
        Duration = mTransforms.Length > 0 ? mTransforms.Length - 1 : 0;
        interpolator.StartInterpolation(rotations);
    }

    public Vector3 getPointAtTime(float time)
    {
        return interpolator.GetHermiteAtTime(time);
    }

    public Quaternion GetQuaternionAtTime(float time)
    {
        return interpolator.GetQuaternionAtTime(time);
    }

    public void Clear()
    {
        mTransforms = null;
        interpolator.Reset();
        Duration = 0f;
    }

    public void OnDrawGizmos()
    {
        if (!drawGizmos || mTransforms == null || mTransforms.Length < 2) return;
        Vector3 pre = getPointAtTime(0f);
        for (int i = 1; i <= 20; i++)
        {
            Vector3 p = getPointAtTime(Duration * i / 20f);
            Debug.DrawLine(pre, p, Color.yellow);
            pre = p;
        }
    }
}
