/*
 * Shows the outcome of a challenge run. On success it grants coins, spends one attempt and adds
 * one to the completion count, then animates the progress bar the same way ChallengePanel does.
 * The config is looked up from LTUIInterface.CurChallengeId, which ChallengePanel.StartChallenge
 * sets. Continue either returns to the main UI when the challenge is complete or reopens
 * ChallengePanel with the gameRun origin. The chest opens the reward panel only after the bar has
 * settled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengeResultPanel : IptvPanel {
	
	static ChallengeResultPanel instance;
	public Text PercentLbl;
	public Slider PercentSlider;
	public GameObject SuccessTitel;
	public GameObject FailTitle;
	
	int curChId; 
	float targetPercent;
	bool success;
	SpecialLevelConfig sLevelCfg;//常规关卡配置
	
	void Awake ()
	{
		instance = this;
	}
	
	public static void Show (bool isSuccess, int depth = 0)
	{
		UIManager.instance.ShowPanel (PanelNames.ChallengeResultPanel, depth);
		instance.success = isSuccess;
		instance.initPage ();
	}
	
	public static void Hide ()
	{
		UIManager.instance.HidePanel (PanelNames.ChallengeResultPanel);
	}
	
	void initPage ()
	{
		SuccessTitel.SetActive (success);
		FailTitle.SetActive (!success);
		
		curChId = LTUIInterface.instance.CurChallengeId;
		sLevelCfg = ModelLevelManager.instance.GetSpecialMessage (curChId);
		
		//成功，扣除次数，刷新完成进度。(否则直接刷新完成进度)
		if (success) {
			
			//金币
			ItemManager.instance.AddItem (ItemID.CoinID, LTUIInterface.instance.GetPlayerSingleRoundCurrencyWithAdd (ItemID.CoinID));

			
			// These changes happen on every Show with success set, so each such call spends one
			// attempt and adds one completion.
			ModelLevelManager.instance.SpecialLvChCount -= 1;
			
			int cedcount = ModelLevelManager.instance.GetSpeLvCompCount (curChId);
			
			ModelLevelManager.instance.SetSpeLvCompCount (curChId, cedcount + 1);
		}
		
		// The count is read after the increment, so the bar includes this win; for example, 2 of 5
		// before a success animates to 0.6.
		int chedCount = ModelLevelManager.instance.GetSpeLvCompCount (curChId);
		int allCount = sLevelCfg.ChCount;
		targetPercent = chedCount * 1f / allCount;
		PercentLbl.text = 0 + "%";
		PercentSlider.value = 0f;
		
	}
	

	void Update ()
	{
		if (PercentSlider.value != targetPercent) {
			
			PercentSlider.value = Mathf.Lerp (PercentSlider.value, targetPercent, Time.deltaTime);
			if (Mathf.Abs (targetPercent - PercentSlider.value) <= 0.01f) {
				PercentSlider.value = targetPercent;
			}
			PercentLbl.text = (int)(PercentSlider.value * 100) + "%";
		}
	}

	public void OnClose ()
	{
		Hide ();
		UIManager.instance.HidePanel (PanelNames.GameRun);
		//退出模型
		UIDemo1SceneMgr.instance.Reset ();

		LoadGameSceneUI.Show (false, 1);
	}
	
	public void OnCotinue ()
	{
		int chedCount = ModelLevelManager.instance.GetSpeLvCompCount (curChId);
		// Using greater-or-equal means a count above ChCount is also treated as complete.
		if (chedCount >= sLevelCfg.ChCount) {
			
			OnClose ();
			
		} else {
			
			Hide ();
			ChallengePanel.Show (sLevelCfg, (int)ChallengeFrom.gameRun);
		}
	}
	
	public void OnClickChest ()
	{
		// The exact comparison works because Update snaps the slider to the target; clicks during
		// the animation are ignored.
		if (PercentSlider.value != targetPercent) {
			return;	
		}
		
		//进度
		int chedCount = ModelLevelManager.instance.GetSpeLvCompCount (curChId);
		
		if (chedCount < sLevelCfg.ChCount) {
			ChallengeRewardPanel.Show (sLevelCfg, ChallengeRewardType.预览);//进度不满
		} else {
			if (ModelLevelManager.instance.GetSpeLvState (curChId) == 0) {
				ChallengeRewardPanel.Show (sLevelCfg, ChallengeRewardType.获得主奖励);
			} else {
				UIManager.instance.showAlertTip (LanguageManager.GetString ("奖励已领取"));
			}
		}
	}
}
