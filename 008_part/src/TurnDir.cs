/// <summary>
/// Turn directions; None is zero, so an unset value means no turn.
/// </summary>
public enum TurnDir
{
	None,
	Left,
	Right
}
