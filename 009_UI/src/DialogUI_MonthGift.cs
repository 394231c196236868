/*
 * Runs a confirm-or-cancel dialog. The static Show opens the panel 1000 above the current top
 * panel, fills its texts and stores one callback. Whichever button is pressed records the choice
 * in a static flag, hides the panel and passes the flag to the callback. Show relies on instance,
 * which Awake sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 特殊用户 二次确认界面
/// </summary>
public class DialogUI_MonthGift : MonoBehaviour
{
    public static DialogUI_MonthGift instance;

    public Text textTitle;
    public Text textDescribe;
    public Text textInfoButton;

    System.Action<bool> m_CallBack;
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every Show resets this to false, so closing without pressing buy reports false.
    /// </summary>
    static bool is_Buy = false;          //__特殊用户二次确认 是否点击 购买 按钮

    public static void Show(string _title, string _describe,System.Action<bool> _callBack)
    {
        UIManager.instance.ShowPanel(PanelNames.DialogUI_MonthGift, UIManager.instance.GetTopPanelZ() + 1000);
        instance.Refresh(_title, _describe);
        // Clears the previous caller's callback, so a null argument leaves none attached.
        instance.m_CallBack = null;
        if(_callBack!=null)
        {
            instance.m_CallBack = _callBack;
        }
        is_Buy = false;         //__特殊用户二次确认 
    }

    void Refresh(string _title, string _describe)
    {
        textTitle.text = _title;
        textDescribe.text = _describe;
        // Without a MonthGiftMgr, the info button keeps whatever text it already had.
        if (MonthGiftMgr.instance != null)
        {
            textInfoButton.text = MonthGiftMgr.instance.cur_GiftDesc.m_MonthGiftInfoButton;
        }
        
    }

    //__特殊用户二次确认
    public void OnClickBuyBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "特殊用户二次确认界面", "确定按钮", "");
        is_Buy = true;
        OnClose();
    }

    //__特殊用户二次确认
    public void OnClickCancelBtn()
    {
        is_Buy = false;
        OnClose();
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.DialogUI_MonthGift, false);
        if (m_CallBack != null)
        {
            m_CallBack(is_Buy);
        }
    }

    public void OnClickInfoButton()
    {
        if (MonthGiftMgr.instance != null)
            MonthGiftMgr.instance.OnClickInfoButton();
    }
}
