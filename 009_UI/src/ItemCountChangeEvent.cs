/// <summary>
/// Dispatched as "ItemCountChangeEvent" after an item's count changes.
/// </summary>
public class ItemCountChangeEvent : GameEvent
{
    public const string Name = "ItemCountChangeEvent";
    public ItemID itemId;

    public ItemCountChangeEvent(ItemID itemId) : base(Name)
    {
        this.itemId = itemId;
    }
}
