/// <summary>
/// Swipe directions plus Middle and None; None is five, while Up is default.
/// </summary>
public enum SwipeDir
{
	Up,
	Down,
	Left,
	Right,
	Middle,
	None
}
