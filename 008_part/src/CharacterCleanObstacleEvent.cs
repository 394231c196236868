/// <summary>
/// Parameterless signal event whose Name is CHARACTER_INVINCIBLE_EVT, carrying no data.
/// </summary>
public class CharacterCleanObstacleEvent : GameEvent
{
    public const string Name = "CHARACTER_INVINCIBLE_EVT";

	public CharacterCleanObstacleEvent () : base (Name)
    {
    }
}
