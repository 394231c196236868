using UnityEngine;

/// <summary>
/// 怪物掉落组: the shape a killed monster's drop comes out in — one item per child point (its local
/// position). CreateItems takes the items from SpawnManager's pool at the drop point, facing the
/// camera; coins trace their point of the shape in totalTime (匀速 / 加速 / 减速), wait delay, then
/// fly to the player at flySpeed (CoinShapeEffect).
/// </summary>
public class EnemyLostItemGroup : MonoBehaviour
{
    public enum MoveType
    {
        匀速,
        加速,
        减速,
    }

    public MoveType moveType = MoveType.匀速;
    public float delay = 0.3f;
    public float flySpeed = 2f;
    public float totalTime = 0.5f;

    public void CreateItems(Vector3 position, Quaternion rotation, DropType dropType, int dropItemId)
    {
        if (SpawnManager.Instance == null || dropType == DropType.无)
            return;
        int count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Vector3 localPos = transform.GetChild(i).localPosition;
            // DropType and SpawnType share the values of 收集物, 道具 and 怪物
            GameObject obj = SpawnManager.Instance.GetSpawnObject((SpawnType)(int)dropType, dropItemId);
            if (obj == null)
                continue;
            obj.transform.position = position;
            obj.transform.rotation = rotation;
            PickupSpawn pickup = obj.GetComponent<PickupSpawn>();
            if (pickup != null)
            {
                pickup.Init();
                pickup.ShowCoinShapeEffect(moveType, delay, flySpeed, totalTime, position, rotation, localPos);
            }
            else
            {
                obj.transform.position = rotation * localPos + position;
                obj.SetActive(true);
            }
        }
    }
}
