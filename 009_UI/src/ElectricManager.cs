using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 芯片抽奖管理: the chip draw's rewards ("ElectricLotteryConfig", each with its rate) and the
/// chips (item 1404) a draw takes.
/// </summary>
public class ElectricManager
{
    public const int CHIP_ITEM_ID = 1404;

    // 一次抽奖需要的芯片数
    public const int LOTTERY_CHIP_COUNT = 10;

    private static ElectricManager _instance;
    public static ElectricManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new ElectricManager();
            return _instance;
        }
    }

    private List<ElectricLotteryConfig> rewards = new List<ElectricLotteryConfig>();

    private ElectricManager()
    {
        FileUtil.loadConfig("ElectricLotteryConfig", ref rewards, null, false);
    }

    /// <summary>
    /// 按概率随机一个奖励
    /// </summary>
    public ElectricLotteryConfig GetRandomRewardItem()
    {
        int total = 0;
        foreach (ElectricLotteryConfig r in rewards)
        {
            total += r.probality;
        }
        int roll = Random.Range(0, total);
        foreach (ElectricLotteryConfig r in rewards)
        {
            roll -= r.probality;
            if (roll < 0)
                return r;
        }
        return rewards[0];
    }

    /// <summary>
    /// 抽奖缺少的芯片数: 0 when the player has enough chips.
    /// </summary>
    public int ElectricRewardLackCount()
    {
        return Mathf.Max(0, LOTTERY_CHIP_COUNT - ItemManager.instance.GetItem(CHIP_ITEM_ID).Count);
    }
}
