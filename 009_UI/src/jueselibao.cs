/*
 * Sells a bundle that unlocks every role, and can switch to a monthly-package layout. Show stores
 * an optional callback; initPage then refreshes the price for id 46 and, outside iOS, looks up
 * charge config 1017 so MonthGiftMgr can decide whether the monthly layout applies.
 * CheckIsMonthGift then toggles the object lists. OnBuy pays with tag "automFamily", and BuyResult
 * grants every missing role, calls the callback with true and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class jueselibao : IptvPanel
{
		private static jueselibao instance;

		public PriceItem BuyPrice;
		
		public Text textBuyBtn;

		private int priceId = 46;
		
		private float tempTime = 0;

        [HowinInspectorLabel("正常状态下该显示的对象")]
        public List<GameObject> m_NormalShowList = new List<GameObject>();
        [HowinInspectorLabel("包月套餐下该显示的对象")]
        public List<GameObject> m_MonthGiftShowList = new List<GameObject>();

        public string m_MonthGiftDesc = "购买{0}即可获赠全部人物，\n费用{1}元每月，每天可领取大量道具奖励";
        public Text textMonthGiftDesc;
        public Text textInfoButton;

		private CallBack_Void_B buyCallback;

        /// <summary>
        /// Stays false on iOS and when no charge config is found. Because initPage assigns it only
        /// when a config exists, it otherwise keeps the value from an earlier Show.
        /// </summary>
        private bool Is_NeedShowMonthGiftUI = false;

		public void Awake()
		{
            instance = this;
		}

		public static void Show(int depth = 0, CallBack_Void_B callback = null)
		{
				UIManager.instance.ShowPanel(PanelNames.jueselibao, depth);
				instance.buyCallback = callback;
				instance.initPage();
		}

		public static void Hide()
		{
				UIManager.instance.HidePanel(PanelNames.jueselibao, true);
		}

		private void initPage()
		{
				MusicManager.instance.PlayRoleGiftSound();
				BuyPrice.Refresh(priceId, "");

                if (!DataController.IsIos)
                {
                    chargeConfig temp = PaymentManager.instance.getChargeConfig(ChargeType.gift, 1017, 1);
                    if (temp != null)
                    {
                        Debug.LogError("礼包: " + temp.desc + " 礼包价格:" + temp.money + "礼包ID：" + temp.chargeId + "isTrue:" + temp.isGift);
                    }
                    if (temp != null)
                    {
                        Is_NeedShowMonthGiftUI = MonthGiftMgr.instance.IsNeedShowMonthGiftUI(temp.chargeId);
                    }
                    CheckIsMonthGift();
                }
                else
                {
					CheckIsMonthGift();
                }
		}
	
		public void Update()
		{
			
		}
	
		public void OnBuy()
		{
				// When every role is already unlocked, only a tip is shown and no payment starts.
				if (RoleManager.instance.IsAllRoleUnlock())
				{
						UIManager.instance.showAlertTip(LanguageManager.GetString("人物已全部解锁"));
				}
				else
				{
						AldeniaManager.instance.logSender.SendPageLog(false, "人物大礼包界面", "购买人物礼包按钮", "");
						LogSender.SaveIntentPayInfo(PayReason.道具, 1017, -1, -1, PayPos.人物大礼包, "");
                        PaymentManager.instance.StartPayByTag(-1, "automFamily", 1, BuyResult);
				}
		}
	
		/// <summary>
		/// Role item ids are contiguous from 100; with 5 roles, ids 100 to 104 are checked and each
		/// one with Count &lt;= 0 receives one unit. On failure nothing happens and the panel stays
		/// open.
		/// </summary>
		private void BuyResult(bool result,int cid,int num)
		{
				if (result)
				{
						for (int i = 100; i < 100 + RoleManager.instance.GetRoleCount(); i++)
						{
								if (ItemManager.instance.GetItem(i).Count <= 0)
										ItemManager.instance.AddItem(i, 1);
						}
						UIManager.instance.showAlertTip(LanguageManager.GetString("已获得奥特家族!"));
					if (buyCallback != null)
						buyCallback(true);
						Hide();
				}
		}

		public void OnClose()
		{
				Hide();
		}


        /// <summary>
        /// 检查是否需要显示包月礼包界面
        /// </summary>
        private void CheckIsMonthGift()
        {
            int showListLen = 0;
            int i = 0;
            // In the monthly case, the description is formatted from MonthGiftMgr's current
            // description (skipped when there is no manager), monthly objects are shown, normal
            // ones are hidden, and the button label follows UseValidateUI. Otherwise only the
            // monthly objects are hidden, and normal objects keep whatever active state they had.
            if (Is_NeedShowMonthGiftUI)
            {

                if (MonthGiftMgr.instance != null)
                {
                    MonthGiftDescribe MonthGiftUITemp = MonthGiftMgr.instance.cur_GiftDesc;
                    textMonthGiftDesc.text = string.Format(m_MonthGiftDesc, MonthGiftUITemp.m_MonthGiftName, MonthGiftUITemp.m_MonthGiftPrice);
                    textInfoButton.text = MonthGiftUITemp.m_MonthGiftInfoButton;
                }
                showListLen = m_MonthGiftShowList.Count;
                for (i = 0; i < showListLen; i++)
                {
                    m_MonthGiftShowList[i].SetActive(true);
                }

                showListLen = m_NormalShowList.Count;
                for (i = 0; i < showListLen; i++)
                {
                    m_NormalShowList[i].SetActive(false);
                }

                if (DataController.instance.UseValidateUI(false))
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
                showListLen = m_MonthGiftShowList.Count;
                for (i = 0; i < showListLen; i++)
                {
                    m_MonthGiftShowList[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Forwards to MonthGiftMgr when one exists; otherwise the click does nothing.
        /// </summary>
        public void OnClickInfoButton()
        {
            if (MonthGiftMgr.instance != null)
            {
                MonthGiftMgr.instance.OnClickInfoButton();
            }
        }
}
