/// <summary>
/// Signals pet-carried flight; duration defaults to 5 when the caller omits it.
/// </summary>
public class CharacterFlyByPetEvent : GameEvent
{
    public const string Name = "CHARACTER_FLY_BY_PET_EVT";

    public CharacterFlyByPetEvent(float duration = 5f) : base(Name)
    {
        this.duration = duration;
    }
    public float duration;
}
