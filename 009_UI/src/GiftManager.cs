using System.Collections.Generic;

/// <summary>
/// 礼包管理: the gift table (Resources/XML/GiftConfig.xml, GiftAttr rows), looked up by the gift's
/// item id.
/// </summary>
public class GiftManager
{
    private static GiftManager _instance;
    public static GiftManager instance
    {
        get
        {
            if (_instance == null)
                _instance = new GiftManager();
            return _instance;
        }
    }

    private List<GiftAttr> gifts = new List<GiftAttr>();

    private GiftManager()
    {
        FileUtil.loadConfig("GiftConfig", ref gifts, null, false);
        foreach (GiftAttr gift in gifts)
            gift.init();
    }

    /// <summary>
    /// The gift whose item is itemId; null when the table has none.
    /// </summary>
    public GiftAttr GetGiftAttrBuyItemID(int itemId)
    {
        return gifts.Find(g => g.itemID == itemId);
    }
}
