/// <summary>
/// Reports a character's new state type together with the controller it applies to, under the Name
/// constant passed to GameEvent.
/// </summary>
public class CharacterStateChangeEvent : GameEvent
{
    public const string Name = "CHARACTER_STATE_CHANGE_EVT";
	public CharacterStateChangeEvent (CharacterStateType type,CharacterControl playerControl) : base (Name)
    {
        characterStateType = type;
        this.playerControl = playerControl;
    }
    public CharacterControl playerControl;
    public CharacterStateType characterStateType;
}
