using System;
using UnityEngine;

/// <summary>
/// 金币组: a group of pickups (coins) in an obstacle group, kept as local positions and rotations
/// (position, rotation; splinePointsPos is the curve SpawnCreater laid them on). ObstacleGroup shows
/// it once the player comes within its distance (ShowPickup takes the pickups of spawnID from
/// SpawnManager's pool) and puts them back with HidePickup. A group made by a trigger
/// (isTriggerCreate, or 触发器激活) is left to that trigger.
/// </summary>
public class PickupSpawnGroup : MonoBehaviour
{
    public int spawnID = 1;
    public int containerId = 0;
    public SpawnGroupTriggerType spawnGroupTriggerType = SpawnGroupTriggerType.默认距离激活;
    //自定义距离激活时的距离
    public float distance = 100f;
    public bool isTriggerCreate = false;
    public Vector3[] position = new Vector3[0];
    public Quaternion[] rotation = new Quaternion[0];
    public Vector3[] splinePointsPos;

    [NonSerialized] public bool isSpawned = false;
    [NonSerialized] public bool isInvitation = false;
    [NonSerialized] public bool isTelephoneFare = false;
    [NonSerialized] public GameObject[] pickupArr = new GameObject[0];

    /// <summary>第一枚金币的世界坐标（没有金币时为组的位置）</summary>
    public Vector3 StartPickupPosition()
    {
        if (position == null || position.Length == 0)
            return transform.position;
        return transform.TransformPoint(position[0]);
    }

    public void ShowPickup()
    {
        int count = position == null ? 0 : position.Length;
        pickupArr = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            GameObject obj = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物, spawnID);
            if (obj == null)
                continue;
            obj.transform.parent = transform;
            obj.transform.localPosition = position[i];
            obj.transform.localRotation = rotation != null && i < rotation.Length ? rotation[i] : Quaternion.identity;
            PickupSpawn pickup = obj.GetComponent<PickupSpawn>();
            if (pickup != null)
                pickup.Init();
            else
                obj.SetActive(true);
            pickupArr[i] = obj;
        }
    }

    public void HidePickup(int index)
    {
        if (pickupArr == null || index < 0 || index >= pickupArr.Length || pickupArr[index] == null)
            return;
        SpawnManager.Instance.PutbackSpawnObject(pickupArr[index]);
        pickupArr[index] = null;
    }

    /// <summary>
    /// 曲线金币组: lays the group's position.Length pickups along the curve through splinePointsPos
    /// (SpawnCreater, as CreateCoinSpline sets it up) and keeps where they fell as the positions.
    /// </summary>
    public void LayOnSpline()
    {
        SpawnCreater creater = GetComponent<SpawnCreater>();
        if (creater == null)
            creater = gameObject.AddComponent<SpawnCreater>();
        creater.CreateSpawnCreater();
        creater.ShowSpineController();
        if (creater.CreateSpawn())
            Serialize();
        creater.HideSplineController();
        creater.ClearSpawns();
    }

    /// <summary>
    /// Editor: stores the pickups placed under the group (PickupSpawn children) as positions.
    /// </summary>
    public void Serialize()
    {
        PickupSpawn[] pickups = GetComponentsInChildren<PickupSpawn>(true);
        position = new Vector3[pickups.Length];
        rotation = new Quaternion[pickups.Length];
        for (int i = 0; i < pickups.Length; i++)
        {
            position[i] = transform.InverseTransformPoint(pickups[i].transform.position);
            rotation[i] = Quaternion.Inverse(transform.rotation) * pickups[i].transform.rotation;
            spawnID = pickups[i].spawnID;
        }
    }

    /// <summary>
    /// Editor: places the stored pickups under the group again.
    /// </summary>
    public void Deserialize()
    {
        if (SpawnManager.Instance == null || position == null)
            return;
        for (int i = 0; i < position.Length; i++)
        {
            GameObject obj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.收集物, spawnID);
            if (obj == null)
                continue;
            obj.transform.parent = transform;
            obj.transform.localPosition = position[i];
            obj.transform.localRotation = rotation != null && i < rotation.Length ? rotation[i] : Quaternion.identity;
        }
    }
}
