using System;

/// <summary>
/// 装备属性: one weapon's config with the player's state of it, its level in tiers
/// (TieredItemAttribute). Inside a tier a level is bought with UpgradePrice; the last level of a
/// tier is left by evolving (its tier's price id), or in one go by the one-key price. Each change
/// dispatches EquipUpgradeEvent.
/// </summary>
public class EquipAttribute : TieredItemAttribute
{
    public int m_EquipId;
    public EquipConfig m_Config;

    public EquipAttribute(EquipConfig config)
    {
        m_Config = config;
        m_EquipId = config.m_EquipId;
    }

    protected override int ItemId
    {
        get { return m_EquipId; }
    }

    public override int GetMaxEvoLevel()
    {
        return m_Config.m_MaxEvoLevel;
    }

    public EquipSkill m_Skill
    {
        get { return new EquipSkill(UISkillManager.instance.GetSkillConfig(m_Config.m_SkillId)); }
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
