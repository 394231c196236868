/*
 * Two draw buttons share one flow: each logs the click, plays the click sound and starts a
 * PayTools purchase. Only when the purchase callback reports success does it open
 * LotteryResultPanel with the matching LotteryType. A failed purchase does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
public class LotteryPanel :MonoBehaviour {
	public void OnClose() {
		UIManager.instance.HidePanel("LotteryPanel", false);
	}
	public void OnNormalLottery() {
		AldeniaManager.instance.logSender.SendPageLog(false, "十连抽页面","打开普通探险按钮","");
		MusicManager.instance.PlayBtnClick();
		int priceId = 68;
		PayTools.BuyItem(1160,priceId,1,PayPos.LOTTERY, OnBuyNormalResult);
	}
	void OnBuyNormalResult(bool result) {
		if (result) {
			// In the Normal branch, ShowRewardList draws through GetSingleItem(from) and never
			// reads this param.
			OpenEggParam param = new OpenEggParam(0,-1,1);
			LotteryResultPanel.Show(LotteryType.Normal,OpenEggFrom.LOTTERY,param);
		}
	}
	public void OnSuperLottery() {
		AldeniaManager.instance.logSender.SendPageLog(false, "十连抽页面","打开神秘探险按钮","");
		MusicManager.instance.PlayBtnClick();
		int priceId = 69;
		PayTools.BuyItem(1160,priceId,2,PayPos.LOTTERY, OnBuySuperlResult);
	}
	void OnBuySuperlResult(bool result) {
		if (result) {
			OpenEggParam param = new OpenEggParam(1,-1,1);
			LotteryResultPanel.Show(LotteryType.Super,OpenEggFrom.LOTTERY,param);
		}
	}
}
