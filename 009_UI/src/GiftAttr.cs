/*
 * Describes one gift pack by its item, unlock and content fields. init splits the content string,
 * and the item is looked up lazily.
 */
using UnityEngine;

public class GiftAttr
{
    public int itemID;                      // 物品id
    public int unlockPayID;                 // 解锁的充值物品id
    public string packageTag;               // 服务器专用
    public int isGiftItemOnce;              // (1或0)
    public string GiftContent;              // 礼包内容
    public string GiftFirstBuy;             // 首冲礼包内容
    public int isBuyOnce;                   //-购买记录
    private Item m_Item;
    private string[] m_GiftContents;

    private int m_ContentCount;

    public void init()
    {
        if(!string.IsNullOrEmpty(GiftContent))
        {
            // For example, "3,7" gives two entries; an empty or null GiftContent leaves the array
            // null.
            m_GiftContents = GiftContent.Split(',');
        }
    }
    public Item Iitem
    {
        get {
            // A null lookup is not cached, so it is retried on the next access.
            if (m_Item == null)
            {
                m_Item = ItemManager.instance.GetItem(itemID);
            }
            return m_Item;
        }
    }
    public bool isGet()
    {
        return Iitem.Count > 0;
    }
}
