using System;

/// <summary>
/// 分阶属性: a pet's or a weapon's level is its item's level, in tiers of five (1-5 tier B, 6-10 A,
/// 11-15 S); the evolution level is the tier. Inside a tier a level is bought; the last level of a
/// tier is left by evolving.
/// </summary>
public abstract class TieredItemAttribute
{
    public const int LEVELS_PER_EVO = 5;

    protected abstract int ItemId { get; }

    public abstract int GetMaxEvoLevel();

    /// <summary>
    /// 等级: the item's level, at least 1.
    /// </summary>
    public int Level
    {
        get { return Math.Max(1, ItemManager.instance.GetItem(ItemId).Level); }
    }

    /// <summary>
    /// 进化等级: 1 for levels 1-5, 2 for 6-10, 3 for 11-15.
    /// </summary>
    public int m_EvoLevel
    {
        get { return (Level - 1) / LEVELS_PER_EVO + 1; }
    }

    public int GetMaxLevel()
    {
        return GetMaxEvoLevel() * LEVELS_PER_EVO;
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
}
