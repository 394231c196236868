/// <summary>
/// Event named Character_Hit_Event that carries the character control that was hit.
/// </summary>
public class CharacterHitEvent : GameEvent
{
    public const string Name = "Character_Hit_Event";

    public CharacterControl characterCtrl;

    public CharacterHitEvent(CharacterControl characterCtrl):base(Name)
    {
        this.characterCtrl = characterCtrl;
    }
}
