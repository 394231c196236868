using UnityEngine;

/// <summary>
/// 怪物掉落组管理: the game scene's list of drop shapes; a monster's dropItemNum picks one
/// (1-based). With none set, the groups are the EnemyLostItemGroup children.
/// </summary>
public class EnemyLostItemManager : MonoBehaviour
{
    public static EnemyLostItemManager instance;

    public EnemyLostItemGroup[] lostItemGroups;

    void Awake()
    {
        instance = this;
        if (lostItemGroups == null || lostItemGroups.Length == 0)
            lostItemGroups = GetComponentsInChildren<EnemyLostItemGroup>(true);
    }
}
