using System;

/// <summary>
/// 武器配置: one row of Resources/XML/EquipConfig.xml. The lists are comma-separated: a price id
/// per evolution tier, a skill CD per level, an imbue damage per imbue level (the first is level 0).
/// UpgradePrice is the itemId_count paid for one level.
/// </summary>
[Serializable]
public class EquipConfig
{
    public int m_EquipId;
    public int payConfigId;
    public int targetRoleId;
    public string QualityImg;
    public string m_EquipDescriptipn;
    public int m_SkillId;
    public int m_MaxEvoLevel = 3;
    public string UpgradePrice;
    public string EvoPrices;
    public string OneKeyEvoPrices;
    public string SkillCDs;
    public string ImbueDamages;
    public int ImbuePriceId;
    public int OneKeyImbuePriceId;
}
