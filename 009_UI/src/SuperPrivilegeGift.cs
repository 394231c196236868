/*
 * Sells a one-off gift through PaymentManager by tag. Show stores an optional callback, refreshes
 * the displayed price and plays a sound. OnBuy refuses if the gift was already bought, otherwise
 * logs the intent and starts payment. BuyResult grants 500 MagicCrystal and closes on success; the
 * callback gets the result either way.
 */
using UnityEngine;

public class SuperPrivilegeGift : IptvPanel
{
    private static SuperPrivilegeGift instance;
    public PriceItem BuyPrice;
    public UnityEngine.UI.Text textBuyBtn;
    int priceId = 72;

    private CallBack_Void_B m_BuyCallBack;

    private void Awake()
    {
        instance = this;
    }

    public static void Show(int depth = 0 ,CallBack_Void_B _callBack = null)
    {
        UIManager.instance.ShowPanel(PanelNames.SuperPrivilegeGift, depth);
        instance.m_BuyCallBack = _callBack;
        instance.initPage();
    }

    void initPage()
    {
        MusicManager.instance.PlayPetGiftSound();
        BuyPrice.Refresh(priceId,"");
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.SuperPrivilegeGift);
    }



    public void OnBuy()
    {
        // The early return skips both payment and the callback.
        if (DataController.IsSuperPrivilegeBought())
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("已购买！"));
            return;
        }
        AldeniaManager.instance.logSender.SendPageLog(false, "超惠礼包界面", "购买按钮", "");
        LogSender.SaveIntentPayInfo(PayReason.Daily, 1021, -1, -1, PayPos.SUPER_PRIVILEGE_GIFT);
        PaymentManager.instance.StartPayByTag(-1, "superPrivilegeGift", 1, BuyResult);
    }

    void BuyResult(bool result,int cid,int num)
    {
        if (result)
        {
            // The crystals are added locally on success; priceId 72 is used only for the displayed
            // price.
            ItemManager.instance.AddItem((int)ItemID.MagicCrystal, 500);
            UIManager.instance.showAlertTip(LanguageManager.GetString("恭喜获得特惠礼包！"));
            OnClose();
        }
        // Runs on failure too, and after OnClose on success.
        if (m_BuyCallBack != null)
        {
            m_BuyCallBack(result);
        }
    }

    public void OnClose()
    {
        Hide();
    }
}
