/*
 * Customer-service panel shown and hidden through UIManager under PanelNames.KefuPanel. Its
 * complaint action opens a support web page with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class KefuUI : IptvPanel {

    public static void Show(int depth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.KefuPanel, depth);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.KefuPanel, false);
    }

    public void OnComplain()
    {
        Application.OpenURL("http://support.example:8100/bear/index.php?m=Top&a=kefu");
    }
}
