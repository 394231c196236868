/*
 * Config row for a special level. InitData must run before GetExtraRewards, which otherwise
 * returns null; it parses ExtraRewards into items once.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpecialLevelConfig
{
    public int ChId;
    public int LevelId;
    public int ChCount;
    public int MainRewardId;
    public string ExtraRewards;

    private List<Item> rewardsList;

    public void InitData()
    {
        rewardsList = ConfigAnalyse.ChangeStringToItems(ExtraRewards);
    }

    public List<Item> GetExtraRewards()
    {
        return rewardsList;
    }


}
