/// <summary>
/// 兑换逻辑
/// </summary>
public class ExchangeModel
{
    /// <summary>
    /// 兑换出的物品
    /// </summary>
    public Item exchangeItem;
    /// <summary>
    /// 被消耗的物品
    /// </summary>
    public Item debrisItem;
    /// <summary>
    /// 兑换的物品数量
    /// </summary>
    public int exchangeNum;
    /// <summary>
    /// 是否属于再次兑换
    /// </summary>
    public bool isExchangeAgain;
}
