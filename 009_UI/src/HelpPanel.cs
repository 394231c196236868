/*
 * Fills the help text from the payment SDK each time the panel is enabled; closing plays a click
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpPanel : IptvPanel
{
    public Text help;

    public override void OnEnable()
    {
        base.OnEnable();
        help.text = PaymentManager.instance.paymentSdk.getHelp();
    }

    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.HelpPanel, false);
    }
}
