using System;
using UnityEngine;

/// <summary>
/// The form a PickupSpawnGroup takes in an obstacle group's data: its name, place and pickups.
/// </summary>
[Serializable]
public class PickupSpawnGroupData
{
    public string name;
    public int spawnID = 1;
    public int containerId;
    public SpawnGroupTriggerType spawnGroupTriggerType;
    public float distance;
    public bool isTriggerCreate;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public Vector3[] position;
    public Quaternion[] rotation;
    public Vector3[] splinePointsPos;
}
