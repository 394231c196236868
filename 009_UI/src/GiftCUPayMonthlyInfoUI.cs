using UnityEngine;

public class GiftCUPayMonthlyInfoUI : MonoBehaviour
{
    public static void Show()
    {
        // Placed 200 above the top panel so it opens over the monthly gift panel.
        UIManager.instance.ShowPanel(PanelNames.GiftCUPayMonthlyInfoUI, UIManager.instance.GetTopPanelZ() + 200);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.GiftCUPayMonthlyInfoUI, true);
    }
}
