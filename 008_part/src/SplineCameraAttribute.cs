/*
 * The camera flight walks SpawnSplineInterpolator keys 0..n-1 by time, and a straight-chord length
 * keeps speed in world units per second. Init has to run after SetData or Deserialize, because it
 * reads the guide points' world positions at that moment. UpdateSpline then moves the camera every
 * frame and calls End, which gives control back to CameraFollow. Serialized and Deserialize carry
 * the guide points as local positions and rotations in ObstacleComponentFieldInfo.
 */
using System;
using UnityEngine;

/// <summary>
/// 主相机曲线移动: the game camera flies along a curve through the guide points (saved local to the
/// trigger) at speed, looking at the player; CameraFollow runs UpdateSpline each frame while it is
/// set as cameraSplineEvt, and at the curve's end the camera goes back to following.
/// </summary>
[Serializable]
public class SplineCameraAttribute
{
    public Transform[] mTransforms;
    public float speed = 10f;

    private Transform cam;
    private SpawnSplineInterpolator interpolator = new SpawnSplineInterpolator();
    /// <summary>
    /// Number of spans, one time unit each: a guide-point count minus one.
    /// </summary>
    private float duration;
    /// <summary>
    /// Sum of straight distances between neighbouring guide points, used as the curve's length.
    /// </summary>
    private float length;
    private float curTime;

    public void SetData(SplineCameraAttribute data)
    {
        mTransforms = data.mTransforms;
        speed = data.speed;
    }

    public void Init(Transform cam)
    {
        this.cam = cam;
        curTime = 0f;
        duration = 0f;
        length = 0f;
        interpolator.Reset();
        // With no guide points, duration stays 0, so the first UpdateSpline ends the flight at
        // once.
        if (mTransforms == null) return;
        for (int i = 0; i < mTransforms.Length; i++)
        {
            interpolator.AddPoint(mTransforms[i].position, mTransforms[i].rotation, i);
            if (i > 0) length += Vector3.Distance(mTransforms[i - 1].position, mTransforms[i].position);
        }
        // The Max keeps a single guide point at 0 spans rather than -1.
        duration = Mathf.Max(0, mTransforms.Length - 1);
        interpolator.StartInterpolation(true);
    }

    public void UpdateSpline()
    {
        if (cam == null || duration <= 0f)
        {
            End();
            return;
        }
        // The world step speed·dt is divided by length to get a fraction of the path, then
        // multiplied by duration to get time units. For example, with points 20 apart (length 40,
        // duration 2), speed 10 and dt 0.1, curTime grows by 0.05. The 0.01 floor guards
        // coinciding points.
        curTime = Mathf.Clamp(curTime + speed * Time.deltaTime / Mathf.Max(length, 0.01f) * duration, 0f, duration);
        cam.position = interpolator.GetHermiteAtTime(curTime);
        // The interpolated key rotations go unused here, because the camera aims at the player
        // instead.
        if (PlayerControl.Instance != null && PlayerControl.Instance.trans != null)
            cam.rotation = Quaternion.LookRotation(PlayerControl.Instance.trans.position - cam.position);
        // End is checked after placing the camera, so the last frame lands on the final point.
        if (curTime >= duration)
            End();
    }

    private void End()
    {
        if (CameraFollow.Instance != null)
        {
            CameraFollow.Instance.cameraSplineEvt = null;
            CameraFollow.Instance.Enable = true;
        }
    }

    public void Serialized(ObstacleComponentFieldInfo info)
    {
        info.moveSpeed = speed;
        if (mTransforms == null) return;
        info.splineNodePos = new Vector3[mTransforms.Length];
        info.splineNodeRot = new Quaternion[mTransforms.Length];
        for (int i = 0; i < mTransforms.Length; i++)
        {
            // Local values keep the path relative to the trigger when it is rebuilt elsewhere.
            info.splineNodePos[i] = mTransforms[i].localPosition;
            info.splineNodeRot[i] = mTransforms[i].localRotation;
        }
    }

    public void Deserialize(ObstacleComponentFieldInfo info, Transform trans)
    {
        speed = info.moveSpeed;
        mTransforms = ObstacleAttributeNodes.Nodes(trans, "camNode", info.splineNodePos, info.splineNodeRot);
    }
}
