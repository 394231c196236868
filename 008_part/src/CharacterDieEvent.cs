/// <summary>
/// Parameterless character-death signal; only its Name constant identifies it to GameEvent.
/// </summary>
public class CharacterDieEvent : GameEvent
{
    public const string Name = "CHARACTER_DIE_EVT";

	public CharacterDieEvent () : base (Name)
    {
    }
}
