/// <summary>
/// 宠物属性: one pet's config with the player's state of it, its level in tiers
/// (TieredItemAttribute). Upgrades pay coins, evolving and one-key evolving pay their price ids
/// through PayTools; each change dispatches PetUpgradeChangeEvent.
/// </summary>
public class PetAttribute : TieredItemAttribute
{
    public int m_PetId;
    public PetConfig m_Config;
    // 年龄: 0 until the pet's egg is opened
    public int m_Age;

    public PetAttribute(PetConfig config)
    {
        m_Config = config;
        m_PetId = config.id;
        m_Age = PlayerUtils.GetInt(AgeKey, 0);
    }

    protected override int ItemId
    {
        get { return m_PetId; }
    }

    public override int GetMaxEvoLevel()
    {
        return m_Config.m_MaxEvoLevel;
    }

    public string AgeKey
    {
        get { return "pet_age_" + m_PetId; }
    }

    public PetSkill GetSkill(int index)
    {
        return m_Config.m_Skills[index];
    }

    /// <summary>
    /// 技能冷却: the skill's cooldown, shorter by m_CDDecrease a level above the first.
    /// </summary>
    public float GetSkillCD(int level, int skillIndex)
    {
        PetSkill skill = GetSkill(skillIndex);
        return skill.m_CDTime - skill.m_CDDecrease * (System.Math.Max(1, level) - 1);
    }

    /// <summary>
    /// 加成: the buff's first bonus plus its increment for each level above the first.
    /// </summary>
    public float GetBuffBonus(int level)
    {
        return m_Config.m_Buff.m_InitBonus + m_Config.m_Buff.m_BonusIncrement * (level - 1);
    }

    /// <summary>
    /// 升一级的价格: coins, the pet's upgrade coins times its level.
    /// </summary>
    public Item GetPetUpgradeItem()
    {
        return ItemManager.instance.CloneItem(ItemID.Coin, m_Config.m_UpgradeCoin * Level);
    }

    /// <summary>
    /// 解锁需要的碎片: the pet's fragments (1040 for pet 31) and how many unlock it.
    /// </summary>
    public Item GetChargeCostItem()
    {
        return ItemManager.instance.CloneItem(m_PetId - 31 + 1040, m_Config.m_ChargeCost);
    }

    public int GetEvoPriceId()
    {
        return m_Config.m_EvoPriceId;
    }

    public int GetOneKeyEvoPrice()
    {
        return m_Config.m_OneKeyEvoPriceId;
    }

    /// <summary>
    /// 升一级: pays the coins and raises the level by one within the tier. Without the coins the
    /// missing coins are bought through the billing, and the upgrade is tried again when paid.
    /// </summary>
    public void OnBuyUpgradeCount()
    {
        if (IsMaxLevel() || IsEvolvable())
            return;
        Item price = GetPetUpgradeItem();
        if (ItemManager.instance.UseItem(price.itemId, price.Count))
        {
            ItemManager.instance.UpgradeItemTo(m_PetId, Level + 1);
            OnUpgraded(true);
        }
        else
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("金币不足"));
            PayTools.SetShowSpecialUserBuyItem(m_PetId, PayReason.PetUpgrade);
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.Count, (result, cid, num) =>
            {
                if (result)
                    OnBuyUpgradeCount();
            });
        }
    }

    /// <summary>
    /// 进化: at the last level of a tier, pays the evolve price and moves to the next tier.
    /// </summary>
    public void AddEvoLevel(PayPos pos)
    {
        if (!IsEvolvable())
            return;
        PayTools.UpgradeItem(m_PetId, GetEvoPriceId(), Level + 1, pos, OnUpgraded);
    }

    /// <summary>
    /// 一键进化: pays the one-key price and moves to the first level of the next tier.
    /// </summary>
    public void OneKeyUpgradePet(PayPos pos)
    {
        if (m_EvoLevel >= GetMaxEvoLevel())
            return;
        PayTools.UpgradeMaxItem(m_PetId, GetOneKeyEvoPrice(), GetEvoTargetLevel(m_EvoLevel), pos, OnUpgraded);
    }

    void OnUpgraded(bool result)
    {
        if (result)
            GameEventDispatcher.dispatcherEvent(PetUpgradeChangeEvent.Evt_Tag, new PetUpgradeChangeEvent(m_PetId));
    }

    public void SaveAge()
    {
        PlayerUtils.Save(AgeKey, m_Age);
    }
}
