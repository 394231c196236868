using System;
using System.Xml.Serialization;

/// <summary>
/// 物品: an item of the item table (Resources/XML/ItemConfig.xml) with the player's count and level
/// of it.
/// </summary>
[Serializable]
public class Item
{
    public int itemId;
    public string name;
    public string spriteName;
    public string tag;
    public string description;
    public int Count;
    public int Level;
    // 价格: the item's price id in PayConfig
    public int price;
    // 品质: the item's quality grade
    public int quality;

    [XmlIgnore]
    public string CountKey
    {
        get { return "item_count_" + itemId; }
    }

    [XmlIgnore]
    public string LevelKey
    {
        get { return "item_level_" + itemId; }
    }

    /// <summary>
    /// Keeps the count and level in the save.
    /// </summary>
    public void Save()
    {
        PlayerUtils.Save(CountKey, Count);
        PlayerUtils.Save(LevelKey, Level);
    }
}
