/*
 * Opens and closes the free-diamond gift panel through UIManager by panel name; Show takes the
 * depth, which defaults to 0.
 */
using UnityEngine;

/// <summary>
/// 免费钻石优惠礼包
/// </summary>
public class FreeDiamondGiftPanel : IptvPanel
{
    public static void Show(int depth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.FreeDiamondGiftPanel, depth);
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.FreeDiamondGiftPanel, true);
    }

    public void OnClose()
    {
        Hide();
    }
    
}
