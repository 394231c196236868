/// <summary>
/// Event named CHARACTER_GET_HURT_EVT carrying a damage amount and whether the camera should shake,
/// which defaults to true.
/// </summary>
public class CharacterGetHurtEvent : GameEvent
{
    public const string Name = "CHARACTER_GET_HURT_EVT";

    public float damage;

    public bool shakeCamera;

    public CharacterGetHurtEvent(float damage, bool shakeCamera = true) : base(Name)
    {
        this.damage = damage;
        this.shakeCamera = shakeCamera;
    }
}
