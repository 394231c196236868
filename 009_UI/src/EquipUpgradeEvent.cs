/// <summary>
/// Dispatched as "EquipUpgradeEvent" after a weapon's level changes (upgrade, evolution, one-key).
/// </summary>
public class EquipUpgradeEvent : GameEvent
{
    public const string Name = "EquipUpgradeEvent";
    public int equipId;

    public EquipUpgradeEvent(int equipId) : base(Name)
    {
        this.equipId = equipId;
    }
}
