/// <summary>
/// GameEvent subclass built with tag Evt_Tag, carrying a single pet id.
/// </summary>
public class PickUpPetEvent : GameEvent
{
    public const string Evt_Tag = "PickUpPetEvent";
    public int petId;
    public PickUpPetEvent(int petId) : base(Evt_Tag)
    {
        this.petId = petId;
    }
}
