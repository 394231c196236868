/// <summary>
/// Holds a skill type and a launcher, both starting at NONE.
/// </summary>
public class SkillInfo
{
	private SkillType skillType = SkillType.NONE;
	private SkillLauncher skillLauncher = SkillLauncher.NONE;
}
