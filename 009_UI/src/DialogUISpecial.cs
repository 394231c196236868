/*
 * Shows a two-button confirmation dialog through a static instance and reports the choice to a
 * caller. Show opens the panel 1000 above the current top panel's Z, fills the texts and stores
 * the callback. Either button sets the static result, and OnClose hides the panel before invoking
 * the callback with that result.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class DialogUISpecial : IptvPanel
{

    public static DialogUISpecial instance;

    public Text textTitle;
    public Text textDescribe;

    private static bool is_Buy = false;
    private System.Action<bool> m_CallBack;


    void Awake()
    {
        // Show depends on this having run, since it reaches the panel only through instance.
        instance = this;
    }
    public static void Show(String _title, String _describe,System.Action<bool> _callBack)
    {
		UIManager.instance.ShowPanel(PanelNames.DialogUISpecial, UIManager.instance.GetTopPanelZ() + 1000);
        instance.Refresh(_title, _describe);

        if (_callBack != null)
        {
            instance.m_CallBack = _callBack;
        }
        else
        {
            instance.m_CallBack = null;
        }

        is_Buy = false;
    }

    private void Refresh(String _title, String _describe)
    {
        textTitle.text = _title;
        textDescribe.text = _describe;
    }

    public void OnClickBuyBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "特殊用户二次确认界面", "确定按钮", "");
        is_Buy = true;
        OnClose();
    }

    public void OnClickCancelBtn()
    {
        is_Buy = false;
        OnClose();
    }

    public void OnClose()
    {
		UIManager.instance.HidePanel(PanelNames.DialogUISpecial, false);
        if (m_CallBack != null)
        {
            m_CallBack(is_Buy);
        }
     }
}
