/*
 * Two serializable data holders with no behaviour. TriggerResultData groups the prefabs,
 * transforms, clip and numeric tuning used for a collision result: delays, speeds, angle, gravity,
 * durations and acceleration-hit limits. TriggerTargetInfo stores a local pose plus a center and
 * size.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

#region TriggerResultData
/// <summary>
/// 碰撞特效资源
/// </summary>
[System.Serializable]
public class TriggerResultData
{
    public GameObject newPrefab;
    public Transform createPos;
    public ObstacleAnimClip triggerAnimClip;
    public Transform bounceTarget;
    public Transform bounceStart;
    public bool isCanShift;
    public GameObject bombEffect;
    public float delyTime = 0f;
    public float upSpeed = 15f;
    public float flySpeed = 15f;
    public float shiftAngle = 10f;
    public float gravity = 15f;
    public float flyTime = 2f;
    public float newPrefabTime = 1f;
    public float accTime = 0.7f;
    public float accHitDamage = 1f;
    public float accHitMaxSpeed = 60f;
}
#endregion

#region TriggerTargetInfo
[System.Serializable]
public class TriggerTargetInfo
{
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public Vector3 center;
    public Vector3 size;
}
#endregion
