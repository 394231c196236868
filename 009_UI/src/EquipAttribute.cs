using System;

/// <summary>
/// 装备属性: one weapon's config with the player's state of it. The level is the weapon item's
/// level (1-5 tier B, 6-10 A, 11-15 S); the evolution level is the tier. Inside a tier a level is
/// bought with UpgradePrice; the last level of a tier is left by evolving (its tier's price id),
/// or in one go by the one-key price. Each change dispatches EquipUpgradeEvent.
/// </summary>
public class EquipAttribute
{
    public const int LEVELS_PER_EVO = 5;

    public int m_EquipId;
    public EquipConfig m_Config;

    public EquipAttribute(EquipConfig config)
    {
        m_Config = config;
        m_EquipId = config.m_EquipId;
    }

    /// <summary>
    /// 等级: the weapon item's level, at least 1.
    /// </summary>
    public int Level
    {
        get { return Math.Max(1, ItemManager.instance.GetItem(m_EquipId).Level); }
    }

    /// <summary>
    /// 进化等级: 1 for levels 1-5, 2 for 6-10, 3 for 11-15.
    /// </summary>
    public int m_EvoLevel
    {
        get { return (Level - 1) / LEVELS_PER_EVO + 1; }
    }

    public EquipSkill m_Skill
    {
        get { return new EquipSkill(UISkillManager.instance.GetSkillConfig(m_Config.m_SkillId)); }
    }

    public int GetMaxEvoLevel()
    {
        return m_Config.m_MaxEvoLevel;
    }

    public int GetMaxLevel()
    {
        return m_Config.m_MaxEvoLevel * LEVELS_PER_EVO;
    }

    /// <summary>
    /// 进化后的等级: the first level of the tier after evoLevel (tier 1 → level 6).
    /// </summary>
    public int GetEvoTargetLevel(int evoLevel)
    {
        return evoLevel * LEVELS_PER_EVO + 1;
    }

    public bool IsMaxLevel()
    {
        return Level >= GetMaxLevel();
    }

    /// <summary>
    /// 可进化: at the last level of a tier that is not the last tier.
    /// </summary>
    public bool IsEvolvable()
    {
        return Level % LEVELS_PER_EVO == 0 && !IsMaxLevel();
    }

    public int GetEvoPriceId()
    {
        return PriceOfTier(m_Config.EvoPrices);
    }

    public int GetOneKeyEvoPrice()
    {
        return PriceOfTier(m_Config.OneKeyEvoPrices);
    }

    /// <summary>
    /// 技能CD: level 0 reads the first entry, -1 or a level past the list the last.
    /// </summary>
    public int GetSkillCD(int level)
    {
        int[] cds = null;
        ConfigAnalyse.StrToIntArry(m_Config.SkillCDs, ref cds);
        if (level == -1 || level >= cds.Length)
            return cds[cds.Length - 1];
        return cds[Math.Max(0, level - 1)];
    }

    /// <summary>
    /// 升级价格: the currency and count one level costs.
    /// </summary>
    public Item GetEquipUpgradeItem()
    {
        return ConfigAnalyse.ChangeStringToItems(m_Config.UpgradePrice)[0];
    }

    /// <summary>
    /// 升一级: pays the upgrade price (a shortfall is bought first, then this runs again) and
    /// raises the level inside the tier.
    /// </summary>
    public void OnBuyUpgradeCount()
    {
        if (IsMaxLevel() || IsEvolvable())
            return;
        Item price = GetEquipUpgradeItem();
        if (ItemManager.instance.UseItem(price.itemId, price.Count))
        {
            SetLevel(Level + 1);
        }
        else
        {
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.Count, (result, cid, num) =>
            {
                if (result)
                    OnBuyUpgradeCount();
            });
        }
    }

    /// <summary>
    /// 进化: at a tier's last level, pays the tier's price and goes on to the next tier.
    /// </summary>
    public void AddEvoLevel(PayPos pos)
    {
        if (!IsEvolvable())
            return;
        PayTools.UpgradeItem(m_EquipId, GetEvoPriceId(), Level + 1, pos, OnUpgradeResult);
    }

    /// <summary>
    /// 一键突破: pays the one-key price and goes straight to the next tier's first level.
    /// </summary>
    public void OneKeyUpgradeEquip(PayPos pos)
    {
        if (IsMaxLevel())
            return;
        PayTools.UpgradeItem(m_EquipId, GetOneKeyEvoPrice(), GetEvoTargetLevel(m_EvoLevel), pos, OnUpgradeResult);
    }

    void OnUpgradeResult(bool result)
    {
        if (result)
            GameEventDispatcher.dispatcherEvent(EquipUpgradeEvent.Name, new EquipUpgradeEvent(m_EquipId));
    }

    void SetLevel(int level)
    {
        ItemManager.instance.UpgradeItemTo(m_EquipId, level);
        GameEventDispatcher.dispatcherEvent(EquipUpgradeEvent.Name, new EquipUpgradeEvent(m_EquipId));
    }

    int PriceOfTier(string prices)
    {
        int[] ids = null;
        ConfigAnalyse.StrToIntArry(prices, ref ids);
        return ids[Math.Min(m_EvoLevel, ids.Length) - 1];
    }
}
