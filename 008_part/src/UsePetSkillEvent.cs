/// <summary>
/// Requests a pet skill of the given type; duration defaults to 0 when omitted.
/// </summary>
public class UsePetSkillEvent : GameEvent
{
    public const string Name = "USE_PET_SKILL_EVT";
	public UsePetSkillEvent (SkillType skillType, float duration = 0f) : base (Name)
    {
        this.skillType = skillType;
        this.duration = duration;
    }
    public SkillType skillType;
    public float duration;
}
