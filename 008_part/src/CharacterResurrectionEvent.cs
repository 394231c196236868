/// <summary>
/// Parameterless resurrection signal, identified only by the Name passed to GameEvent.
/// </summary>
public class CharacterResurrectionEvent : GameEvent
{
    public const string Name = "CHARACTER_RESURRECTION_EVT";

	public CharacterResurrectionEvent () : base (Name)
    {
    }
}
