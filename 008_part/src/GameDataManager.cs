using System.Collections.Generic;

/// <summary>
/// 游戏数据: the game's values by G_DataType, kept in the save. The values counted during a run
/// (kills, coins picked up, bosses ...) start again from 0 with ResetInGame, and the items spent
/// in a run are listed.
/// </summary>
public static class GameDataManager
{
    private static readonly G_DataType[] runValues =
    {
        G_DataType.KillCount, G_DataType.KillMonsterNum, G_DataType.Coin, G_DataType.怪获得交通券,
        G_DataType.BOSS, G_DataType.killedBossNum, G_DataType.SELECT_LEVEL_COIN, G_DataType.SELECT_ITEM_SCORE,
    };

    private static readonly Dictionary<int, Item> costItems = new Dictionary<int, Item>();

    private static string Key(G_DataType type)
    {
        return "game_data_" + (int)type;
    }

    public static void Initialize()
    {
        ResetInGame();
    }

    public static void ResetInGame()
    {
        foreach (G_DataType type in runValues)
            setVal(type, 0);
        costItems.Clear();
    }

    /// <summary>
    /// The value; fromSave is accepted for the callers that name it, every value being in the save.
    /// </summary>
    public static int getVali(G_DataType type, bool fromSave = true)
    {
        return PlayerUtils.GetInt(Key(type), 0);
    }

    public static void setVal(G_DataType type, int value)
    {
        PlayerUtils.Save(Key(type), value);
    }

    /// <summary>
    /// Adds to the value; coins picked up in a run are told to the game panel (G_CollectionCoinEvent).
    /// </summary>
    public static void addVal(G_DataType type, int value)
    {
        setVal(type, getVali(type) + value);
        if (type == G_DataType.Coin)
            GameEventDispatcher.dispatcherEvent("G_CollectionCoinEvent", new GameEvent("G_CollectionCoinEvent"));
    }

    public static void addCostItem(int itemId, int count)
    {
        if (!costItems.ContainsKey(itemId))
            costItems[itemId] = ItemManager.instance.CloneItem(itemId, 0);
        costItems[itemId].Count += count;
    }

    public static void addCostItem(ItemID itemId, int count)
    {
        addCostItem((int)itemId, count);
    }

    /// <summary>
    /// The chosen role; the first role (id 100) until one is chosen.
    /// </summary>
    public static int getCurrentRoleId()
    {
        int roleId = getVali(G_DataType.CurrentRole);
        return roleId > 0 ? roleId : (int)ItemID.RoleStartId;
    }

    public static int getCurrentRoleIndex()
    {
        return getCurrentRoleId() - (int)ItemID.RoleStartId;
    }

    /// <summary>
    /// The pet on board, as the menu recorded it; with none on board its index is negative and
    /// no pet comes into the level (ShipsControl.CreatePet).
    /// </summary>
    public static int getCurrentPetId()
    {
        return getVali(G_DataType.CHOICE_PET_ID);
    }

    public static int getCurrentPetIndex()
    {
        return getCurrentPetId() - (int)ItemID.PetStartId;
    }

    /// <summary>
    /// The channel SDK the build is on: none.
    /// </summary>
    public static GameChannel getCurrentChannel()
    {
        return GameChannel.None;
    }
}
