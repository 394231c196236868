/*
 * Turns a charge id into a confirmation message for the special-user dialog. OnShowGift looks up
 * the charge config and formats its price, naming the item and reason from PayTools when
 * PayTools.Is_ShowSpecialUserBuyItem is set. It then shows DialogUISpecial with the caller's
 * callback and resets the PayTools state. OnStart declines by returning false.
 */
using System;
using UnityEngine;

public class OnStartPayListenerImp : OnStartPayListener
{

    /// <summary>
    /// 特殊用戶购买需要二次确定
    /// </summary>
    public bool OnShowGift(int chargeId, string title, string message, Action<bool> callback)
    {
        chargeConfig chargeCfg = PaymentManager.instance.getChargeItem(chargeId);

        string strFCNY = "";
        string content = "";
        string payReason = "";

        //计算人民币价格
        strFCNY = DataController.instance.GetChinesePrice(chargeCfg.money);

		if (PayTools.Is_ShowSpecialUserBuyItem)
		{
			content = "为了保卫宇宙和平，增强奥特战士的实力消耗{0}补充{1}{2},前来助战！";
            Item item = ItemManager.instance.GetItem(PayTools.SpecialUser_BuyItemID);
            switch (PayTools.SpecialUser_PayReason)
            {
                case PayReason.Shop:
                    payReason = "购买";
                    break;
                case PayReason.UpEquip:
                    payReason = "升级";
                    break;
                default:
                    payReason = "购买";
                    break;
            }

			// {0} takes the price text, {1} the charge description, and {2} the reason verb
			// followed by the item name.
			content = string.Format(content, strFCNY, chargeCfg.desc, payReason + item.name);
		}
		else
		{
			content = "为了保卫宇宙和平，增强奥特战士的实力消耗{0}购买{1},等你来战！";
			content = string.Format (content, strFCNY, chargeCfg.desc);
		}

        DialogUISpecial.Show(title, content, callback);
		// Reset right after showing, so the next purchase does not reuse this item and reason.
		PayTools.InitShowSpecialUserBuyItem();
        return true;
    }

	/// <summary>
	/// 显示小额支付礼包界面
	/// </summary>
	public void ShowLittleChargeGift()
	{
	}

    public bool OnStart(int chargeId, Action<bool, bool> callback)
    {
        return false;
    }

}
