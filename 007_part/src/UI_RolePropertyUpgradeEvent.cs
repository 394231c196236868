/// <summary>
/// Game event tagged with Evt_Tag that carries a single property id.
/// </summary>
public class UI_RolePropertyUpgradeEvent : GameEvent
{
    public const string Evt_Tag = "RolePropertyUpgradeEvent";

    public int propertyId;

    public UI_RolePropertyUpgradeEvent(int _propertyId)
        : base(Evt_Tag)
    {
        propertyId = _propertyId;
    }
}
