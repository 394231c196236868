/*
 * Shows the monthly-gift info panel 200 above the current top panel and hides it on close.
 */
using UnityEngine;

public class GiftCMPayMonthlyInfoUI : MonoBehaviour
{
    public static void Show()
    {
        UIManager.instance.ShowPanel(PanelNames.GiftCMPayMonthlyInfoUI, UIManager.instance.GetTopPanelZ() + 200);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.GiftCMPayMonthlyInfoUI, true);
    }
}
