/*
 * Shows the rewards of a draw. Show opens the panel, stores type, source and param on the instance
 * set in Awake, and starts the ShowRewardList coroutine. That coroutine grants the items through
 * ItemManager and animates one or ten item cards into the grid from GetTargetPos. While the
 * ten-card sequence runs, isAni makes the close and repeat-draw buttons show a tip instead of
 * acting. A successful repeat purchase closes the panel and calls Show again.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LotteryResultPanel : MonoBehaviour {

	public static LotteryResultPanel instance;
	public LotteryType lotteryType;
	public Transform rewardContainer;
	public GameObject[] rewardPrefab;

	public Vector3 danPos = new Vector3(0,-300,0);
	public Vector3 tenPos = new Vector3(-200,-200,0);
	
	public float aniDuration = 0.2f;

	public float rewardYDis = 100;
	public float rewardXDis = 100;

	public int oneLineCount = 5;
	public GameObject lotteryItemPrefab;
	List<GameObject> rewardObjs;
	OpenEggItem openInfos;
	OpenEggFrom from;
	OpenEggParam pamara;

	void Awake() {
		instance = this;
	}

	/// <summary>
	/// Every write goes to instance, which only Awake sets, so the panel object must have woken
	/// before these lines run.
	/// </summary>
	public static void Show(LotteryType _type,OpenEggFrom _from, OpenEggParam _parama = null) {
		UIManager.instance.ShowPanel(PanelNames.LotteryResultPanel,0);
		instance.lotteryType = _type;
		instance.from = _from;
		instance.pamara = _parama;
		// The coroutine is started by its string name, so renaming ShowRewardList breaks it at run
		// time rather than at compile time.
		instance.StartCoroutine("ShowRewardList");
	}

	bool isAni = false;

	IEnumerator ShowRewardList() {
		int count = 1;
		GameObject tmp;
		// isAni is never set here, so the single-card draw can be closed mid-animation.
		if (lotteryType == LotteryType.Normal) {//单抽的情况
			MusicManager.instance.PlayDanChou();
			count =1;
			
			Vector3 posoff = danPos;
			tmp = rewardContainer.AddChild(lotteryItemPrefab);
			tmp.transform.localScale = Vector3.one * 0.2f;
			Vector3 targetPos = GetTargetPos(0) + posoff;
			tmp.transform.DOLocalMove(targetPos, aniDuration);
			tmp.transform.DOScale(Vector3.one, aniDuration);
			Item item = OpenEggManager.Instance.GetSingleItem(from);
			// The reward is added to the inventory before its card is shown.
			ItemManager.instance.AddItem(item.itemId,item.Count);
			tmp.GetComponent<ItemPrefab>().Init(item);
			yield return new WaitForSeconds(0.3f);

		} else {//十连抽的情况
			isAni= true;
			MusicManager.instance.PlayTenChou();
			// All rewards are granted at once before any card animates.
			openInfos = OpenEggManager.Instance.GetOpenEggItem(from,pamara.itemId);
			foreach(Item item in openInfos.items) {
				ItemManager.instance.AddItem(item.itemId,item.Count);
			}
			count = 10;
			Vector3 posoff = tenPos;
			// Ten cards are always made and index openInfos.items, so it must hold at least ten
			// items.
			for(int i= 0;i<count;i++) {
				tmp = rewardContainer.AddChild(lotteryItemPrefab);
				tmp.transform.localScale = Vector3.one * 0.2f;
				Vector3 targetPos = GetTargetPos(i) + posoff;
				tmp.transform.DOLocalMove(targetPos, aniDuration);
				tmp.transform.DOScale(Vector3.one, aniDuration);
				tmp.GetComponent<ItemPrefab>().Init(openInfos.items[i]);
				// Waiting aniDuration before each next card makes the cards appear one after
				// another: with 0.2, ten cards take about 2 seconds.
				yield return new WaitForSeconds(aniDuration);
			}
		}
		isAni = false;
		yield return null;
	}

	/// <summary>
	/// Fills rows left to right, then downward. With oneLineCount 5 and both distances 100, index 7
	/// gives row 2, so y = 100 and x = 2·100 = 200, returning (200, -100, 0). Show adds tenPos to
	/// get (0, -300, 0).
	/// </summary>
	public Vector3 GetTargetPos(int index) {
		int currentRow = index /oneLineCount + 1;
		float y = (currentRow-1) * rewardYDis;
		float x = (index % oneLineCount) * rewardXDis;
		return new Vector3(x, -y, 0);
	}

	public void OnClose() {
		if(isAni) {
			UIManager.instance.showAlertTip("动画完毕后即可关闭");
		}else
			UIManager.instance.HidePanel(PanelNames.LotteryResultPanel, true);
	}

	public void OnNormal() {
		if(isAni) {
			UIManager.instance.showAlertTip("正在探索中，请稍后。");
		}else{
			AldeniaManager.instance.logSender.SendPageLog(false, "十连抽奖品展示页面","打开普通探险按钮","");
			MusicManager.instance.PlayBtnClick();
			int priceId = 68;
			PayTools.BuyItem(1160,priceId,1,PayPos.LOTTERY, OnBuyNormalResult);
		}
	}
	void OnBuyNormalResult(bool result) {
		if (result) {
			// The current panel is hidden before Show reopens it for the new draw.
			OnClose();
			OpenEggParam param = new OpenEggParam(-1,-1,1);
			LotteryResultPanel.Show(LotteryType.Normal,OpenEggFrom.LOTTERY,param);
		}
	}

	public void OnSuper() {
		if(isAni) {
			UIManager.instance.showAlertTip("正在探索中，请稍后。");
		}else{
			AldeniaManager.instance.logSender.SendPageLog(false, "十连抽奖品展示页面","打开神秘探险按钮","");
			MusicManager.instance.PlayBtnClick();
			int priceId = 69;
			PayTools.BuyItem(1160,priceId,2,PayPos.LOTTERY, OnBuySuperlResult);
		}
	}

	void OnBuySuperlResult(bool result) {
		if (result) {
			OnClose();
			OpenEggParam param = new OpenEggParam(1,-1,1);
			LotteryResultPanel.Show(LotteryType.Super,OpenEggFrom.LOTTERY,param);
		}
	}
}
