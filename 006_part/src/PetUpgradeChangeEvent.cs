/// <summary>
/// Game event under the tag Evt_Tag that carries the id of the pet whose upgrade changed.
/// </summary>
public class PetUpgradeChangeEvent : GameEvent
{
    public const string Evt_Tag = "PetUpgradeChangeEventTag";
    public int petId;
    public PetUpgradeChangeEvent(int petid) : base(Evt_Tag)
    {
        this.petId = petid;
    }
}
