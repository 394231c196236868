/// <summary>
/// 视频奖励: the item a rewarded video gives (GMGSDKAssist.AndroidPlayVideo's itemId).
/// </summary>
public enum VedioAwardID
{
    /// <summary>
    /// 商店免费钻石
    /// </summary>
    SHOP_FREE_DIAMOND_ID = ItemID.Diamond,
}
