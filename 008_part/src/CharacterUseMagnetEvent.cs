/// <summary>
/// Signals magnet use; duration defaults to 10 when the caller omits it.
/// </summary>
public class CharacterUseMagnetEvent : GameEvent
{
    public const string Name = "CHARACTER_US_MANET_EVT";

    public CharacterUseMagnetEvent(float duration = 10f) : base(Name)
    {
        this.duration = duration;
    }

    public float duration;
}
