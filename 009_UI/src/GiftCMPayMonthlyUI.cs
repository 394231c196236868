/*
 * Panel offering the monthly gift; it opens 1000 above the current top panel. When enabled, it
 * registers its buy text and button with MonthGiftManager, and a buy click is logged and then
 * delegated to MonthGiftManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftCMPayMonthlyUI : IptvPanel
{
    public static GiftCMPayMonthlyUI instance;
    public Text textBuyBtn;
    public GameObject objBuyBtn;
    public PayReceiveType myType = PayReceiveType.待购买;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel(PanelNames.GiftCMPayMonthlyUI, UIManager.instance.GetTopPanelZ() + 1000);
    }
    public override void OnEnable()
    {
        base.OnEnable();
        // Registered on each enable but removed only in OnDestroy.
        MonthGiftManager.AddMonthGiftUIText(textBuyBtn);
        MonthGiftManager.AddMonthGiftUIButton(objBuyBtn);
    }

    void OnDestroy()
    {
        MonthGiftManager.RemoveMonthGiftUIText(textBuyBtn);
        MonthGiftManager.RemoveMonthGiftUIButton(objBuyBtn);
    }
    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.GiftCMPayMonthlyUI, true);
    }

    public void OnButtonReceive()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "移动包月礼包界面", "购买按钮", "");
        MonthGiftManager.OnBuyMonthGiftButtonClick();
    }

    public static int monthDayCount = 30;

    public static bool IsCanShow()
    {
        // True only when a monthly gift exists and has not yet been bought.
        return MonthGiftManager.GetHasMonthGift() && !MonthGiftManager.GetIsMonthGiftHasBuy();
    }

    //__月礼包描述 打开弹窗
    public void OnClickInfoButton()
    {
        GiftCMPayMonthlyInfoUI.Show();
    }
}
