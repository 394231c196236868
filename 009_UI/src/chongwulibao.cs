/*
 * Sells a pet gift pack. Show stores an optional callback; initPage plays a sound, refreshes the
 * displayed price for price id 47 and picks between the normal layout and a monthly-subscription
 * layout. OnBuy refuses when every pet is already owned; otherwise it logs the intent and starts
 * the payment tagged "petGifts". BuyResult grants each missing pet, shows a tip and closes the
 * panel on success, then passes the result to the callback in both cases.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class chongwulibao : IptvPanel {

    private static chongwulibao instance;
    /// <summary>
    /// Passed to BuyPrice.Refresh to fill the displayed price.
    /// </summary>
    private int priceId = 47;
    public PriceItem BuyPrice;

    public Text textBuyBtn;
    /// <summary>
    /// Replaced on each Show; BuyResult calls it with the payment result, whether the payment
    /// succeeded or failed.
    /// </summary>
    CallBack_Void_B m_BuyCallBack = null;

    void Awake()
    {
        instance = this;
    }
	public static void Show(int depth = 0,CallBack_Void_B _callBack =null)
    {
        UIManager.instance.ShowPanel(PanelNames.chongwulibao, depth);
		instance.m_BuyCallBack = _callBack;
        instance.initPage();
    }

    void initPage()
    {
        MusicManager.instance.PlayPetGiftSound();
			BuyPrice.Refresh (priceId);
		// Both branches call CheckIsMonthGift, but only the non-iOS branch can set the flag, so on
		// iOS it stays false and the monthly layout stays hidden.
		if (!DataController.IsIos)
        {
            /// 非越狱则判断是否显示包月道具大礼包UI
            chargeConfig chargCfg = PaymentManager.instance.getChargeConfig(ChargeType.giftBag, 1503, 1);
            // When no charge config is found, the flag keeps its value from an earlier Show.
            if (chargCfg != null)
            {
                Is_NeedShowMonthGiftUI = MonthGiftMgr.instance.IsNeedShowMonthGiftUI(chargCfg.chargeId);
            }
            CheckIsMonthGift();
        }
        else
        {
            /// IOS 判断是否显示包月道具大礼包UI
            CheckIsMonthGift();
        }
    }

    public static void Hide()
    {
        UIManager.instance.HidePanel(PanelNames.chongwulibao,true);
    }

	public void OnBuy()
	{
        // When every pet is owned, no payment is started and only a tip is shown.
        if (PetManager.SharedPetManager().IsAllPetGot())
        {
            UIManager.instance.showAlertTip(LanguageManager.GetString("宠物已全部解锁")); 
        }
        else
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "宠物大礼包界面", "购买按钮", "");
            /// 保存支付理由
            LogSender.SaveIntentPayInfo(PayReason.PetGifts, 1503, -1, -1, PayPos.shanchu, "");
		    PaymentManager.instance.StartPayByTag (-1, "petGifts", 1, BuyResult);
        }
		
	}

    void BuyResult(bool result, int cid, int num)
    {
    	if(result){
			// Pet ids run from 31 to 31 plus the count minus 1; with 4 pets that is 31 to 34. Only
			// pets with a count of 0 or below are added, so owned pets are not doubled.
			for (int petid = 31; petid < 31 + PetManager.SharedPetManager().GetPetCount(); petid++)
			{
				if (ItemManager.instance.GetItem(petid).Count <= 0)
					ItemManager.instance.AddItem(petid, 1);
			}
			
            // Three vertical positions for the tip, passed to showMyTips in this order.
            UnityEngine.Vector3 v1 = new UnityEngine.Vector3(0.0f, 100.0f, 0.0f);
            UnityEngine.Vector3 v2 = new UnityEngine.Vector3(0.0f, 250.0f, 0.0f);
            UnityEngine.Vector3 v3 = new UnityEngine.Vector3(0.0f, 400.0f, 0.0f);
			UIManagerExtension.showMyTips(UIManager.instance, "已获得奥特联盟!", true, v1, v2, v3);
            OnClose();
        }

		// On success this runs after OnClose has hidden the panel.
		if (m_BuyCallBack != null) {
			m_BuyCallBack(result);
		}
    	
    }
  
	public void OnClose()
	{
        Hide();
    }


    private void CheckIsMonthGift()
    {
        // One counter is reused for both list loops.
        int showCount = 0;
        /// 检查是否显示包月道具大礼包UI
        /// 隐藏正常道具礼包UI,显示包月道具礼包UI

        if (Is_NeedShowMonthGiftUI)
        {
            // Without a manager the texts keep their current content, but the lists are still
            // toggled.
            if (MonthGiftMgr.instance != null)
            {
                MonthGiftDescribe desc = MonthGiftMgr.instance.cur_GiftDesc;
                /// 修改描述文本
                textMonthGiftDesc.text = string.Format(m_MonthGiftDesc, desc.m_MonthGiftName, desc.m_MonthGiftPrice);
                /// 修改描述按钮信息
                textInfoButton.text = desc.m_MonthGiftInfoButton;
            }

            /// 显示包月道具礼包UI
            showCount = m_MonthGiftShowList.Count;
            for (int i = 0; i < showCount; i++)
            {
                m_MonthGiftShowList[i].SetActive(true);
            }
            /// 隐藏正常道具礼包UI
            showCount = m_NormalShowList.Count;
            for (int i = 0; i < showCount; i++)
            {
                m_NormalShowList[i].SetActive(false);
            }
            /// 修改购买按钮描述文本展示
            if (DataController.instance.UseValidateUI())
            {
                textBuyBtn.text = "立即购买";
            }
            else
            { 
                textBuyBtn.text = "立即订购";
            }
        }
        else
        {
            /// 隐藏包月道具礼包UI
            showCount = m_MonthGiftShowList.Count;
            // In this branch the normal list is left in its current state; only the monthly
            // objects are hidden.
            for (int i = 0; i < showCount; i++)
            {
                m_MonthGiftShowList[i].SetActive(false);
            }
        }
    }

    /// <summary>包月详情按钮点击处理</summary>
    public void OnClickInfoButton()
    { 
        // The info click is forwarded only when the manager exists; otherwise it does nothing.
        if (MonthGiftMgr.instance != null)
        {
            /// 调用包月处理类
            MonthGiftMgr.instance.OnClickInfoButton();
        }
    }

    /// <summary>非包月状态下显示的内容</summary>
    [HowinInspectorLabel("正常状态下该显示的对象")]
    public List<GameObject> m_NormalShowList = new List<GameObject>();

    /// <summary>包月状态下显示的内容</summary>
    [HowinInspectorLabel("包月套餐下该显示的对象")]
    public List<GameObject> m_MonthGiftShowList = new List<GameObject>();
    public Text textMonthGiftDesc;
    public Text textInfoButton;
    /// <summary>
    /// Format string consumed by CheckIsMonthGift, which fills {0} with the gift name and {1} with
    /// the price.
    /// </summary>
    public string m_MonthGiftDesc = "购买{0}即可获赠全部人物，\n费用{1}元每月，每天可领取大量道具奖励";
    /// <summary>是否需要显示包月消息</summary>
    bool Is_NeedShowMonthGiftUI = false;
    
}
