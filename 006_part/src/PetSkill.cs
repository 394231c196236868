/// <summary>
/// 宠物技能: the texts and icon of a skill, its effect growing with the pet's level, and for the
/// active skill the projectiles it fires (count, interval, duration) and its cooldown.
/// </summary>
[System.Serializable]
public class PetSkill
{
    public string m_Name = "";
    public string m_Description = "";
    public string m_DescriptionAdd = "";
    public string skillSpriteName = "";
    public string skillColor = "#FFFFFF";
    // 基础效果
    public float m_baseEffect = 0.1f;
    // 每级效果增量(比例)
    public float m_Increment = 0.05f;
    // 子弹数(第一进化等级)
    public int m_PartisCount = 3;
    // 子弹间隔
    public float m_PartisInterval = 0.2f;
    // 持续时间
    public float m_Duration = 2f;
    // 冷却时间
    public float m_CDTime = 20f;
    // 每级减少的冷却时间
    public float m_CDDecrease = 0.5f;

    /// <summary>
    /// 子弹数: one more projectile for each evolution level above the first.
    /// </summary>
    public int GetSkillPartisCount(int evoLevel)
    {
        return m_PartisCount + evoLevel - 1;
    }
}
