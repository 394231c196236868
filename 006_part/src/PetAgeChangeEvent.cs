/// <summary>
/// Game event named PET_AGE_CHANGE_EVT that carries the id of the affected pet.
/// </summary>
public class PetAgeChangeEvent : GameEvent
{
    public new const string Name = "PET_AGE_CHANGE_EVT";

    public int petID;

	/// <summary>
	/// 宠物年龄变化事件
	/// </summary>
	public PetAgeChangeEvent(int petID) : base(Name)
    {
        this.petID = petID;
    }
}
