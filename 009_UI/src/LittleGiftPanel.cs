/*
 * Shows a purchasable starter gift panel, starts its payment and grants the contents when the
 * payment succeeds. Show opens the panel through UIManager, stores an optional callback and
 * refreshes the price display. OnBuy logs the intent and starts the payment with BuyResult as its
 * handler, which grants the items, reports true to the callback and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LittleGiftPanel : IptvPanel
{
    private static LittleGiftPanel instance;

    public void Awake()
    {
        instance = this;
    }

    #region 初始化
    //***定制价格编号***
    //小白礼包 ModelMark = LittleGift = 49

    private int priceId = 49;
    public PriceItem BuyPrice;

    public static void Show(int depth = 0,CallBack_Void_B callback = null)
    {
        UIManager.instance.ShowPanel(PanelNames.LittleGiftPanel, depth);
        // instance is only assigned in Awake, so Awake must have run by the time ShowPanel
        // returns. Each Show replaces any earlier callback, and null is allowed.
        instance.buyCallback = callback;
        instance.initPage();
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.LittleGiftPanel, true);
    }

    private CallBack_Void_B buyCallback = null;
    private void initPage()
    {
        MusicManager.instance.PlayNewPlayerGiftSound();
        BuyPrice.Refresh(priceId, "");
    }

    #endregion

    #region 奖励、购买、关闭
    public void OnBuy()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "新手礼包界面", "购买新手礼包按钮", "");

        LogSender.SaveIntentPayInfo  (PayReason.NEW_PLAYER_GIFT, 1019, -1, -1, PayPos.PanelLittleGift, "");

        PaymentManager.instance.StartPayByTag(-1, "newPlayerGifts", 1, BuyResult);
    }

    /// <summary>
    /// A failed payment does nothing: the panel stays open and the callback is not called. On
    /// success the mount is granted only if none is owned yet, while 20 diamonds and 3888 gold are
    /// added every time.
    /// </summary>
    private void BuyResult(bool result, int cid, int num)
    {
        if (result)
        {
            LTUIInterface.instance.UINewPlayerGifFirst = false;
            if(ItemManager.instance.GetItem(ItemID.MountW1).Count <= 0)
                ItemManager.instance.AddItem(ItemID.MountW1, 1);
            ItemManager.instance.AddItem(ItemID.Diamond, 20);
            ItemManager.instance.AddItem(ItemID.Gold, 3888);
            UIManager.instance.showAlertTip(LanguageManager.GetString("已获得新手礼包"));

            if(buyCallback != null)
                buyCallback(true);

            OnClose();
        }
    }

    public void OnClose()
    {
        Hide();
    }
    #endregion
}
