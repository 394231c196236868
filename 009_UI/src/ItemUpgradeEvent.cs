/// <summary>
/// Dispatched as "ItemUpgradeEvent" after an item's level changes.
/// </summary>
public class ItemUpgradeEvent : GameEvent
{
    public const string Name = "ItemUpgradeEvent";
    public ItemID itemId;

    public ItemUpgradeEvent(ItemID itemId) : base(Name)
    {
        this.itemId = itemId;
    }
}
