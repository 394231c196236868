/// <summary>
/// Game event with no data of its own; its Name constant hides the base one.
/// </summary>
public class ChangeShowPetEvent : GameEvent
{
    public new const string Name = "CHANGE_SHOW_PET_EVT";

	/// <summary>
	/// 改变显示的宠物事件
	/// </summary>
	public ChangeShowPetEvent() : base(Name)
    {
    }
}
