/// <summary>
/// 抽奖类型: Normal draws one item, Super draws ten.
/// </summary>
public enum LotteryType
{
    Normal,
    Super,
}
