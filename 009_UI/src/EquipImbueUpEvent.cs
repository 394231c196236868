/// <summary>
/// Dispatched as "EquipImbueUpEvent" after a weapon's imbue (附魔) level rises.
/// </summary>
public class EquipImbueUpEvent : GameEvent
{
    public const string Name = "EquipImbueUpEvent";
    public int equipId;

    public EquipImbueUpEvent(int equipId) : base(Name)
    {
        this.equipId = equipId;
    }
}
