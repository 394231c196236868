using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 样条插值: key points at times; a position between them follows a Catmull-Rom (Hermite) curve
/// through the points, eased by each key's ease in/out, and a rotation is interpolated between
/// the keys' rotations. AUTOCLOSED joins the last point back to the first.
/// </summary>
public class SplineInterpolator : MonoBehaviour
{
    private class SplineNode
    {
        public Vector3 Point;
        public Quaternion Rot;
        public float Time;
        public Vector2 EaseIO;

        public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
        {
            Point = p;
            Rot = q;
            Time = t;
            EaseIO = io;
        }
    }

    private readonly List<SplineNode> mNodes = new List<SplineNode>();
    private SplineEndPointsMode mEndPointsMode = SplineEndPointsMode.AUTO;
    private SplineWrapMode mWrapMode = SplineWrapMode.ONCE;
    private bool mRotations;

    public void Reset()
    {
        mNodes.Clear();
        mEndPointsMode = SplineEndPointsMode.AUTO;
        mWrapMode = SplineWrapMode.ONCE;
    }

    public void AddPoint(Vector3 pos, Quaternion quat, float timeInSeconds, Vector2 easeInOut)
    {
        mNodes.Add(new SplineNode(pos, quat, timeInSeconds, easeInOut));
    }

    /// <summary>
    /// Adds a last key that returns to the first point at the given time.
    /// </summary>
    public void SetAutoCloseMode(float joiningPointTime)
    {
        mEndPointsMode = SplineEndPointsMode.AUTOCLOSED;
        mNodes.Add(new SplineNode(mNodes[0].Point, mNodes[0].Rot, joiningPointTime, mNodes[0].EaseIO));
    }

    public void StartInterpolation(bool bRotations, SplineWrapMode mode)
    {
        mRotations = bRotations;
        mWrapMode = mode;
    }

    public Vector3 GetHermiteAtTime(float timeParam)
    {
        int i;
        float param = SegmentParam(timeParam, out i);
        if (i < 0)
            return mNodes[0].Point;
        if (i >= mNodes.Count - 1)
            return mNodes[mNodes.Count - 1].Point;
        Vector3 p0 = Node(i - 1).Point, p1 = mNodes[i].Point, p2 = mNodes[i + 1].Point, p3 = Node(i + 2).Point;
        Vector3 t1 = 0.5f * (p2 - p0);
        Vector3 t2 = 0.5f * (p3 - p1);
        float u2 = param * param, u3 = u2 * param;
        return (2f * u3 - 3f * u2 + 1f) * p1 + (u3 - 2f * u2 + param) * t1 + (-2f * u3 + 3f * u2) * p2 + (u3 - u2) * t2;
    }

    public Quaternion GetQuaternionAtTime(float timeParam)
    {
        int i;
        float param = SegmentParam(timeParam, out i);
        if (!mRotations || i < 0)
            return mNodes[0].Rot;
        if (i >= mNodes.Count - 1)
            return mNodes[mNodes.Count - 1].Rot;
        return Quaternion.Slerp(mNodes[i].Rot, mNodes[i + 1].Rot, param);
    }

    /// <summary>
    /// The segment that holds the time (-1 before the first key) and the eased place in it.
    /// </summary>
    private float SegmentParam(float timeParam, out int index)
    {
        float last = mNodes[mNodes.Count - 1].Time;
        if (mWrapMode == SplineWrapMode.LOOP && last > 0f)
            timeParam = Mathf.Repeat(timeParam, last);
        index = -1;
        if (timeParam < mNodes[0].Time)
            return 0f;
        for (index = 0; index < mNodes.Count - 1; index++)
            if (timeParam < mNodes[index + 1].Time)
                break;
        if (index >= mNodes.Count - 1)
            return 1f;
        float param = (timeParam - mNodes[index].Time) / (mNodes[index + 1].Time - mNodes[index].Time);
        return Ease(param, mNodes[index].EaseIO.x, mNodes[index].EaseIO.y);
    }

    /// <summary>
    /// The key before the first or after the last: the other end when closed, else the end itself.
    /// </summary>
    private SplineNode Node(int i)
    {
        bool closed = mEndPointsMode == SplineEndPointsMode.AUTOCLOSED;
        if (i < 0)
            return closed ? mNodes[mNodes.Count - 2] : mNodes[0];
        if (i >= mNodes.Count)
            return closed ? mNodes[1] : mNodes[mNodes.Count - 1];
        return mNodes[i];
    }

    /// <summary>
    /// Eases the place in a segment: ease in slows its start, ease out slows its end.
    /// </summary>
    private static float Ease(float t, float easeIn, float easeOut)
    {
        float slowStart = t * t;
        float slowEnd = 1f - (1f - t) * (1f - t);
        return t + easeIn * (slowStart - t) + easeOut * (slowEnd - t);
    }
}
