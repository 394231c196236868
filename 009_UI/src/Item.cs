using System;

/// <summary>
/// 物品: an item of the item table with the player's count and level of it.
/// </summary>
[Serializable]
public class Item
{
    public int itemId;
    public string name;
    public string spriteName;
    public string tag;
    public int Count;
    public int Level;
}
