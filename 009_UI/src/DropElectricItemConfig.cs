/*
 * Data record for an item drop: item id, drop probability and allowed drops per day.
 */
using UnityEngine;

public class DropElectricItemConfig
{
    //物品id
    public int itemId;

    //掉落概率
    public int prablity;

    //每日允许掉落次数
    public int dailyCount;

}
