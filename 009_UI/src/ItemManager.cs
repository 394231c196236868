using System.Collections.Generic;

/// <summary>
/// 物品管理: the item table (Resources/XML/ItemConfig.xml: ids, names, tags and starting counts)
/// with the player's counts and levels, kept in the save. Each change dispatches
/// ItemCountChangeEvent or ItemUpgradeEvent.
/// </summary>
public class ItemManager
{
    private static ItemManager _instance;
    public static ItemManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new ItemManager();
            return _instance;
        }
    }

    private readonly Dictionary<int, Item> items = new Dictionary<int, Item>();

    private ItemManager()
    {
        List<Item> table = new List<Item>();
        FileUtil.loadConfig("ItemConfig", ref table, null, false);
        foreach (Item item in table)
        {
            item.Count = PlayerUtils.GetInt(item.CountKey, item.Count);
            item.Level = PlayerUtils.GetInt(item.LevelKey, item.Level);
            items[item.itemId] = item;
        }
    }

    /// <summary>
    /// The player's item; an id the table lacks is an item with no name that the player has none
    /// of.
    /// </summary>
    public Item GetItem(int itemId)
    {
        Item item;
        if (!items.TryGetValue(itemId, out item))
        {
            item = new Item();
            item.itemId = itemId;
            item.name = "";
            item.Count = PlayerUtils.GetInt(item.CountKey, 0);
            item.Level = PlayerUtils.GetInt(item.LevelKey, 0);
            items[itemId] = item;
        }
        return item;
    }

    public Item GetItem(ItemID itemId)
    {
        return GetItem((int)itemId);
    }

    /// <summary>
    /// A copy of the item with the given count, to be shown or granted; the player's own is not
    /// changed.
    /// </summary>
    public Item CloneItem(int itemId, int count)
    {
        Item source = GetItem(itemId);
        Item item = new Item();
        item.itemId = source.itemId;
        item.name = source.name;
        item.spriteName = source.spriteName;
        item.tag = source.tag;
        item.description = source.description;
        item.Level = source.Level;
        item.Count = count;
        return item;
    }

    public Item CloneItem(ItemID itemId, int count)
    {
        return CloneItem((int)itemId, count);
    }

    public void AddItem(int itemId, int count = 1)
    {
        SetCount(GetItem(itemId), GetItem(itemId).Count + count);
    }

    public void AddItem(ItemID itemId, int count = 1)
    {
        AddItem((int)itemId, count);
    }

    /// <summary>
    /// Takes count of the item when the player has that many; otherwise nothing is taken and the
    /// answer is false.
    /// </summary>
    public bool UseItem(int itemId, int count)
    {
        Item item = GetItem(itemId);
        if (item.Count < count)
            return false;
        SetCount(item, item.Count - count);
        return true;
    }

    public bool UseItem(ItemID itemId, int count)
    {
        return UseItem((int)itemId, count);
    }

    public void UpgradeItem(int itemId, int levels)
    {
        UpgradeItemTo(itemId, GetItem(itemId).Level + levels);
    }

    public void UpgradeItem(ItemID itemId, int levels)
    {
        UpgradeItem((int)itemId, levels);
    }

    public void UpgradeItemTo(int itemId, int level)
    {
        Item item = GetItem(itemId);
        item.Level = level;
        item.Save();
        GameEventDispatcher.dispatcherEvent(ItemUpgradeEvent.Name, new ItemUpgradeEvent((ItemID)itemId));
    }

    public void UpgradeItemTo(ItemID itemId, int level)
    {
        UpgradeItemTo((int)itemId, level);
    }

    private void SetCount(Item item, int count)
    {
        item.Count = count;
        item.Save();
        GameEventDispatcher.dispatcherEvent(ItemCountChangeEvent.Name, new ItemCountChangeEvent((ItemID)item.itemId));
    }
}
