/*
 * Data record for one lottery reward: id, reward list string, draw and shown probabilities, icon
 * sprite name and description text.
 */
using UnityEngine;

public class ElectricLotteryConfig
{
    public int lotteryId;
    //物品列表
    public string reward;
    //概率
    public int probality;
    //显示概率
    public int showProablity;
    //图标名称
    public string spriteName;
    //详细描述
    public string desrection;
}
