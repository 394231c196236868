/*
 * Plain data holders for egg opening. OpenEggData groups role, pet and evolve egg info with three
 * reward-pack lists that start as null. OpenEggInfo pairs normal and super config ids with item
 * and rate arrays.
 */
using System.Collections.Generic;

public class OpenEggData
{
    public OpenEggInfo mRole;

    public OpenEggInfo mPet;

    public OpenEggInfo mEvolveInfo;
    /// <summary>
    /// 优先级从低到高rewardPacks.Count-1 -> 0
    /// </summary>
    public List<EggRewardPack> m_eggRewardPacks = null;
    public List<EggRewardPack> m_roleEggRewardPacks = null;
    public List<EggRewardPack> m_evolveEggRewardPacks = null;
}

[System.Serializable]
public class OpenEggInfo
{
    public int configNormalId = 0;
    public int configSuperId = 0;
    public Item[] EggItems;
    public int[] EggRate;
}
