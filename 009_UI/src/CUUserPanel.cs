/*
 * Panel shown 500 above the current top panel's Z so it sits in front; closing and confirming both
 * just hide it through UIManager.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CUUserPanel : IptvPanel
{
    public static void Show()
    {
        UIManager.instance.ShowPanel(
            PanelNames.CUUserPanel,
            UIManager.instance.GetTopPanelZ() + 500
            );
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.CUUserPanel, true);
    }

    public void OnClickConfirm()
    {
        this.OnClose();
    }
}
