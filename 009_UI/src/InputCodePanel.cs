/*
 * Panel for entering a redeem code. On enable it clears the input and shows the user id taken from
 * the SDK. OnSure passes a non-empty code to the SDK and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputCodePanel : IptvPanel
{
    public Text inputText;
    public Text labUID;

    public override void OnEnable()
    {
        base.OnEnable();
        inputText.text = "";
        HowinLog.Log("UID IS" + AldeniaManager.instance.aldeniaSDK.getUid());
        labUID.text = LanguageManager.GetString("用户编号:") + AldeniaManager.instance.aldeniaSDK.getUid();
    }

    public void OnSure()
    {
        MusicManager.instance.PlayBtnClick();
        HowinLog.Log(inputText.text);
        // Empty input never reaches the SDK, and the panel stays open with a prompt so the user
        // can type again.
        if (inputText.text != null && inputText.text.Length > 0)
        {
            string cdk = inputText.text;
            AldeniaManager.instance.aldeniaSDK.getCDKeyData(cdk);
            OnClose();
        }
        else
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("请输入兑换码！"));
        }
    }
    public void OnClose()
    {
        MusicManager.instance.PlayBtnClick();
        UIManager.instance.HidePanel(PanelNames.InputCodePanel, false);
    }
}
