/*
 * Sets up the monthly gift for the current MonthGiftManager.MonthGiftType, either CMMonthly or
 * CUMonthly. Initialize looks up the gift for item 1022 or 1023, registers its charge id and
 * passes two callbacks to MonthGiftManager. One callback grants the rewards when the gift is
 * opened. The other decides how a payment request proceeds and may first show a purchase dialog
 * built from m_CMDesc or m_CUDesc. GetReward parses the gift strings and adds the items.
 */
using UnityEngine;
using System;

/// <summary>
/// 显示月礼包UI
/// </summary>
public class MonthGiftMgr : MonoBehaviour {

	public static MonthGiftMgr instance;
	[SerializeField]
	public MonthGiftDescribe m_CMDesc=new MonthGiftDescribe();
	[SerializeField]
	public MonthGiftDescribe m_CUDesc=new MonthGiftDescribe();
	private GiftAttr m_MonthGift;

	/// <summary>
	/// Any other type returns a new empty description, so callers get empty strings rather than
	/// null.
	/// </summary>
	public MonthGiftDescribe cur_GiftDesc
	{
		get
		{ 
			if(MonthGiftManager.MonthGiftType == MonthGiftTypeEnum.CMMonthly) 			return m_CMDesc;
			else if(MonthGiftManager.MonthGiftType == MonthGiftTypeEnum.CUMonthly) 		return m_CUDesc;
			else                   return new MonthGiftDescribe();
		}
	}

	void Awake()
	{
		instance   = this;
	}

	/// <summary>
	/// If no gift exists for the type, no charge id is registered, but both callbacks are still
	/// handed to MonthGiftManager.Initialize.
	/// </summary>
	public void Initialize()
	{
		chargeConfig cState;

		switch(MonthGiftManager.MonthGiftType)
		{ 
		case MonthGiftTypeEnum.CMMonthly:
			
			m_MonthGift = GiftManager.instance.GetGiftAttrBuyItemID(1022);
			if (m_MonthGift != null) 
			{
				// The charge config found for the gift's item supplies the chargeId stored for
				// this type; a missing config only logs an error.
				cState  =PaymentManager.instance.getChargeConfig(ChargeType.CHARGE ,1022, 1);
				
				if (cState != null)
					MonthGiftManager.SetMonthGiftChargeId(MonthGiftTypeEnum.CMMonthly,cState.chargeId);
				else
					Debug.LogError ("wrong");
			}
			
			break;

		case MonthGiftTypeEnum.CUMonthly:
			
			m_MonthGift = GiftManager.instance.GetGiftAttrBuyItemID(1023);
			if (m_MonthGift != null) 
			{
				cState  =PaymentManager.instance.getChargeConfig(ChargeType.CHARGE ,1023, 1);
				
				if (cState != null)
					MonthGiftManager.SetMonthGiftChargeId(MonthGiftTypeEnum.CUMonthly,cState.chargeId);
				else
					Debug.LogError ("wrong");
			}
			
			break;

		}

		//打开界面奖励回调
		Action<bool ,bool> OpenUIPrizeCallBack=(__resuslt ,  __isBuy)=>
		{
			Debug.LogError ("__resuslt " + __resuslt+"__isBuy "+ __isBuy);
			// On success both types grant m_MonthGift, using the first-buy contents when __isBuy
			// is true. On failure an alert appears only if it was a purchase.
			if (__resuslt) 
			{
				switch (MonthGiftManager.MonthGiftType) {
					
				case MonthGiftTypeEnum.CMMonthly:
					
					GetReward (m_MonthGift, __isBuy);
					break;
					
				case MonthGiftTypeEnum.CUMonthly:
					
					GetReward (m_MonthGift, __isBuy);
					break;
					
				default:
					Debug.LogError ("wrong !!!");
					break;
				}
				
			} 
			else 
			{
				if(__isBuy)
				{
					UIManager.instance.showAlertTip("礼包获取失败！");
				}
			}
		};

		//请求支付的回调
		Action<MonthGiftCallbackParam> RequestPayCallBack=(param)=>
		{
			Debug.LogError("在管理类的:"+param.title+" id:"+param.chargeId+"charDesc: "+param.reqCode);
			// reqCode 100 answers false at once and a gift charge answers true at once. Any other
			// charge answers only through the dialog, and only when the payment config says the
			// monthly-gift UI is needed.
			if(param.reqCode == 100)
			{
				param.OnPlayerCallback(false); //隐藏操作
			}
			else if(param.isGiftCharge)
			{
				param.OnPlayerCallback(true);//隐藏操作
			}
			else
			{
				chargeConfig cState = PaymentManager.instance.getChargeItem(param.chargeId);
				// When no dialog is needed, OnPlayerCallback is not called on this path.
				bool isNeedShowMonthlyCard = PaymentManager.instance.IsNeedShowMonthGiftUI(cState.money); //true为要显示月卡界面
				if(isNeedShowMonthlyCard) //需要显示月卡界面
				{
			
					string msg = "";
					string title = "订购";

					switch(MonthGiftManager.MonthGiftType)
					{
					case MonthGiftTypeEnum.CMMonthly:
						title += m_CMDesc.m_MonthGiftName;
						// {0} takes the configured gift name and {1} its price, while param.title
						// is joined into the format text itself.
						msg += string.Format("购买{0}即可获赠"+param.title+"，\n费用{1}元每月，每天可领取大量道具奖励，点击确认立即购买",m_CMDesc.m_MonthGiftName,m_CMDesc.m_MonthGiftPrice);
						
						break;
						
					case  MonthGiftTypeEnum.CUMonthly:
						title += m_CUDesc.m_MonthGiftName;
						msg += string.Format("购买{0}即可获赠"+param.title+"，\n费用{1}元每月，每天可领取大量道具奖励，点击确认立即购买",m_CUDesc.m_MonthGiftName,m_CUDesc.m_MonthGiftPrice);
						
						break;
					}
					//监听回调 确认支付
					
					System.Action<bool> callback = (result)=>{
						// The player's choice in the dialog goes back to MonthGiftManager as the
						// payment decision.
						param.OnPlayerCallback(result); //提交 需要立即购买的月卡商品
					};
					
					DialogUI_MonthGift.Show (title, msg, callback);
					
				}
				
			}
		};


		MonthGiftManager.Initialize(OpenUIPrizeCallBack,RequestPayCallBack);
	}
	/// <summary>
	/// Gift strings are comma-separated "id_count" pairs. For example, "1_50,2_1000" adds 50 of
	/// item 1 and 1000 of item 2 and lists each pair as name x count. An empty string returns
	/// without any alert.
	/// </summary>
	private void GetReward(GiftAttr _GiftAttr, bool _isFirstBuy)
	{
		string[] str;
		Item item;
		string nGiftMessage = "恭喜获得：";
		string[] s;

		if (_isFirstBuy)
		{
			if (!string.IsNullOrEmpty(_GiftAttr.GiftFirstBuy))
			{
				s = _GiftAttr.GiftFirstBuy.Split (',');
			}
			else
			{
				return;
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(_GiftAttr.GiftContent))
			{
				s = _GiftAttr.GiftContent.Split (',');
			}
			else
			{
				return;
			}
		}
		int sLen =s.Length;
		for (int i = 0; i < sLen; i++) {
			str = s [i].Split ('_');
			// The item is fetched before it is added only to get its name for the message.
			item = ItemManager.instance.GetItem (int.Parse(str[0]));
			ItemManager.instance.AddItem (int.Parse(str[0]), int.Parse(str[1]));

			nGiftMessage=nGiftMessage+"\n"+ item.name+ "x"+int.Parse(str[1]);
		}
		
		UIManager.instance.showAlertTip (nGiftMessage);
	}



	/// <summary>
	/// 充值渠道检测
	/// </summary>
	/// <returns>是否需要显示月礼包界面</returns>
	/// <param name="_chargeId">Charge identifier.</param>
	public bool  IsNeedShowMonthGiftUI(int _chargeId)
	{
		chargeConfig cstate     = PaymentManager.instance.getChargeItem(_chargeId);
		// Looks up the charge's money and lets PaymentManager decide whether the monthly-gift UI
		// is needed.
		return PaymentManager.instance.IsNeedShowMonthGiftUI (cstate.money);
		
	}
	public bool  IsShowMonthGiftBtn()
	{
		Debug.LogError("GiftChargeId = "+MonthGiftManager.GetMonthGiftChargeId (MonthGiftTypeEnum.CUMonthly, -1) + " ---type =" + MonthGiftManager.MonthGiftType + "---IsShowCMMonthlyGift ="+ServerData.GetBoolParam("IsShowCMMonthlyGift",false));
		// The result depends only on MonthGiftManager.GetHasMonthGift; the line above only logs.
		return MonthGiftManager.GetHasMonthGift ();
	}
	/// <summary>
	/// Types other than CMMonthly and CUMonthly open nothing.
	/// </summary>
	public void OnClickInfoButton()
	{
		switch (MonthGiftManager.MonthGiftType) {
				
		case MonthGiftTypeEnum.CMMonthly:
			
			GiftCMPayMonthlyInfoUI.Show(); //月卡信息
			break;
			
		case MonthGiftTypeEnum.CUMonthly:
			
			GiftCUPayMonthlyInfoUI.Show(); //月卡信息
			break;

		}
	}
}

/// <summary>
/// Inspector texts for one monthly gift; the name and price fill the purchase dialog.
/// </summary>
[Serializable]
public class MonthGiftDescribe
{
	public string m_MonthGiftInfoButton="";
	public string m_MonthGiftPrice="";
	public string m_MonthGiftName="";
}
