/*
 * Shows the payment SDK's about text whenever the panel is enabled; OnClose hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AboutUI : IptvPanel
{
	public Text other;

	public override void OnEnable()
	{
		base.OnEnable();
		other.text = PaymentManager.instance.paymentSdk.getAbout();
	}

	public void OnClose()
	{
		UIManager.instance.HidePanel(PanelNames.AboutPanel, false);
	}
}
