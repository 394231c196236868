/// <summary>
/// 武器技能: the name and icon of a weapon's skill, from its UISkillConfig.
/// </summary>
public class EquipSkill
{
    public string m_Name;
    public string skillSpriteName;

    public EquipSkill(UISkillConfig config)
    {
        m_Name = config.skillName;
        skillSpriteName = config.spriteName;
    }
}
