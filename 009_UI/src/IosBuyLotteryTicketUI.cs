/*
 * Shows a prompt for buying one lottery ticket, item 1801. Show opens the panel above the current
 * top panel and fills the text from the configured pay point. The buy button then goes through
 * PayTools, while the video button grants the ticket after a video on iPhone.
 */
using UnityEngine;
using UnityEngine.UI;

public class IosBuyLotteryTicketUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so Show works only after an instance has awoken.
    /// </summary>
    public static IosBuyLotteryTicketUI instance;
    [HowinInspectorLabel("购买抽奖劵计费点")]
    public int m_PayConfigID = 72;

    public Text textDescribe;

    void Awake()
    {
        instance = this;
    }

    public static void Show()
    {
        UIManager.instance.ShowPanel("IosBuyLotteryTicketUI", UIManager.instance.GetTopPanelZ() + 1000);
        instance.Refresh();
    }

    void Refresh()
    {
        // Returns early on a missing pay point, leaving the previous description text in place.
        PayConfigItem payConfig = PayConfigManager.getPayConfig(m_PayConfigID);
        if (payConfig == null)
        {
            Debug.LogError("找不到计费点");
            return;
        }


        string textStr = "是否花费";
        // The coin price is checked first; the diamond price is used only when the coin price is
        // not positive, and when neither is positive, the prompt keeps only its opening words.
        if (payConfig.priceInCoin > 0)
        {
            textStr += (payConfig.priceInCoin + "金币购买1抽奖劵");
        }
        else if (payConfig.priceInDiamond > 0)
        {
            textStr += (payConfig.priceInDiamond + "钻石购买1抽奖券");
        }
        else
        {
            Debug.LogError("wrong");
        }


        textDescribe.text = textStr;
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel("IosBuyLotteryTicketUI");
    }

    public void OnClickBuyBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "购买抽奖劵提示框界面", "购买按钮", "");

        PayTools.BuyItem(1801, m_PayConfigID,1, PayPos.IosVideoToGetRole, buyResult);
    }

    private void buyResult(bool result)
    {
        if (result)
        {
            // Only a success is reported; on failure the panel stays open with no message.
            UIManager.instance.showAlertTip("恭喜获得：抽奖劵x1");
        }
    }

    public void OnClickIosVideoBtn()
    {
        AldeniaManager.instance.logSender.SendPageLog(false, "购买抽奖劵提示框界面", "视频按钮", "");

        // In the editor the ticket is added directly without a video and the panel stays open; on
        // iPhone it is added only after a successful video, which also closes the panel; other
        // platforms do nothing here.
        if (Application.isEditor)
        {
            ItemManager.instance.AddItem(1801,1);
            UIManager.instance.showAlertTip("恭喜获得：抽奖劵x1");
        } 
        else if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            int itemid = 1801;
            IosFreeVideoManager.PlayVideo(-6, itemid, 1, (bool result) =>
            {
                if (result)
                {
                    UIManager.instance.showAlertTip("恭喜获得：抽奖劵x1");
                    OnClose();
                }
            });
        }
    }
}
