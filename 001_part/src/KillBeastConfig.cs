using System;
using System.Collections.Generic;

/// <summary>
/// 拍怪兽奖励数据
/// </summary>
[Serializable]
public class KillBeastConfig
{
    /// <summary>
    /// 怪兽ID
    /// </summary>
    public int BeastId;

    /// <summary>
    /// 怪物名称
    /// </summary>
    public string BeastName;

    /// <summary>
    /// 怪物图片
    /// </summary>
    public string BeastIcon;

    /// <summary>
    /// 怪物受伤图片
    /// </summary>
    public string BeastHurtIcon;

    /// <summary>
    /// 怪物血量
    /// </summary>
    public int BeastHealth;

    /// <summary>
    /// 怪物稀有度
    /// </summary>
    public string BeastQuality;

    /// <summary>
    /// 击杀奖励
    /// </summary>
    public string KillReward;

    private List<Item> rewardsList;

    public void ParseData()
    {
        rewardsList = ConfigAnalyse.ChangeStringToItems(KillReward);
    }

    /// <summary>
    /// 奖励
    /// </summary>
    /// <returns></returns>
    public List<Item> GetBeastRewards()
    {
        // The reward string is parsed again on every call, so changes to KillReward show up here,
        // and each call returns a fresh list.
        ParseData();
        return rewardsList;
    }
}
