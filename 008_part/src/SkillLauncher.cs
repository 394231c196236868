/// <summary>
/// Identifies a skill's launcher; NONE is zero, so it is the default.
/// </summary>
public enum SkillLauncher
{
	NONE,
	PLAYER,
	PET,
	NPC
}
