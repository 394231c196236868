using System.Collections.Generic;

/// <summary>
/// 单个宠物的配置: its prices, its bundle version on the asset server, its buff and its skills.
/// A pet levels up five times a tier (1-5 B, 6-10 A, 11-15 S); evolving moves it to the next tier.
/// </summary>
[System.Serializable]
public class PetConfig
{
    // 宠物物品ID
    public int id = 31;
    // 资源包版本
    public int m_Version = 1;
    // 品质图标
    public string QualityImg = "";
    // 购买计费点
    public int payConfigId = 0;
    // 对应的角色
    public int targetRoleId = 100;
    // 升一级的金币(乘以当前等级)
    public int m_UpgradeCoin = 100;
    // 进化计费点
    public int m_EvoPriceId = 0;
    // 一键进化计费点
    public int m_OneKeyEvoPriceId = 0;
    // 解锁需要的碎片数(碎片ID为1040起)
    public int m_ChargeCost = 10;
    // 最大进化等级
    public int m_MaxEvoLevel = 3;
    // 宠物加成
    public PetBuff m_Buff = new PetBuff();
    // 宠物技能(第0个为主动技能)
    public List<PetSkill> m_Skills = new List<PetSkill>();
}
