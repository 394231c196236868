/*
 * Spawns a random number of pickup objects from the spawn pool at a given point. Each one is
 * activated, placed and initialized through its DropItemFlyToPlayer component with random values,
 * a flag for special items and the item id.
 */
using UnityEngine;

public class DropItems : MonoBehaviour
{
    public enum ItemType
    {
        普通物品,
        特别物品
    }

    public ItemType itemType;
    public ItemID itemId;
    public SpecialItemID specialitemId;
    public GameObject dropItemPrefab;
    public int dropNum;
    public int dropNumLow = 3;
    public int dropNumHigh = 7;

    /// <summary>
    /// Normal items report their ItemID and all others their SpecialItemID, both as int.
    /// </summary>
    int getItemId
    {
        get
        {
            if (itemType == ItemType.普通物品)
            {
                return (int)itemId;
            }
            else
            {
                return (int)specialitemId;
            }
        }
    }

    public float bounceDis = 4;

    public void DoDropItem(Vector3 dropPos)
    {
        // Integer Random.Range excludes the upper bound, so the defaults 3 and 7 give 3 to 6
        // items.
        int dropNumber = Random.Range(dropNumLow, dropNumHigh);
        for (int i = 0; i < dropNumber; i++)
        {
            GameObject go = SpawnManager.Instance.GetSpawnObjectByPrefab(dropItemPrefab);
            
            go.SetActive(true);
            go.transform.position = dropPos;
            go.transform.rotation = dropItemPrefab.transform.rotation;
            // The float Random.Range overloads give each item its own values in [0,1] and
            // [1,bounceDis].
            go.GetComponent<DropItemFlyToPlayer>().Init(Random.Range(0,1.0f), Random.Range(1,bounceDis), itemType != ItemType.普通物品, getItemId);
            
        }
    }
}
