/*
 * Shows one challenge, described by a SpecialLevelConfig, with its progress, extra rewards and a
 * model of its main reward. Show opens the panel through UIManager and stores the config and the
 * origin in the static instance assigned in Awake. It then calls initPage, which resets the
 * progress bar to zero so that Update can animate it toward the completion ratio. StartChallenge
 * enters the level if attempts remain. OnClose and StartChallenge use the stored origin to decide
 * which surrounding panels to hide or refresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChallengePanel : IptvPanel
{
	/// <summary>
	/// Assigned in Awake; the static Show and Hide reach the panel only through this field.
	/// </summary>
	static ChallengePanel instance;
	public Text PercentLbl;
	public Slider PercentSlider;
	public Text ChCountLbl;
	public Transform RolePos;
	public Transform WeaponPos;
	public Transform PetPos;
	public Transform DevicePos;
	public Text ModelName;
	public Image ModelQuality;
	public Transform ExtraRewards;
	public GameObject RewardsPrefab;
	public GameObject BtnChal;
	public GameObject BtnGet;
	
	SpecialLevelConfig sLevelCfg;//常规关卡配置
	/// <summary>
	/// Completion fraction from 0 to 1 that Update animates the slider toward.
	/// </summary>
	float targetPercent;

	/// <summary>
	/// Compared with ChallengeFrom.normalLevel and ChallengeFrom.gameRun in StartChallenge and
	/// OnClose; ChallengeResultPanel passes gameRun.
	/// </summary>
	private int openPos = 0;

	void Awake ()
	{
		instance = this;
	}



	/// <summary>
	/// 显示挑战界面
	/// </summary>
	/// <param name="scfg">常规关卡配置</param>
	/// <param name="pos">打开哪儿跳转过来(0:关卡界面，1:一站到底)</param>
	/// <param name="depth">层</param>
	public static void Show (SpecialLevelConfig scfg, int pos = 0, int depth = 0)
	{
		UIManager.instance.ShowPanel (PanelNames.ChallengePanel, depth);
		instance.sLevelCfg = scfg;
		instance.openPos = pos;
		// The config and origin are stored before initPage because initPage and createModel read
		// sLevelCfg.
		instance.initPage ();
	}
	
	public static void Hide ()
	{
		UIManager.instance.HidePanel (PanelNames.ChallengePanel);
	}
	
	void initPage ()
	{
		int chedCount = ModelLevelManager.instance.GetSpeLvCompCount (sLevelCfg.ChId);
		int allCount = sLevelCfg.ChCount;
		// Multiplying by 1f forces float division: 3 of 5 gives 0.6, not the 0 that integer
		// division would give. If ChCount is 0, the result is infinity or NaN rather than an
		// exception.
		targetPercent = chedCount * 1f / allCount;
		// The display starts at 0 on every Show so that Update replays the fill animation.
		PercentLbl.text = 0 + "%";
		PercentSlider.value = 0f;
		
		ChCountLbl.text = "" + ModelLevelManager.instance.SpecialLvChCount;
		
		// The panel is reused, so old reward entries are removed before new ones are added.
		ExtraRewards.DeleteAllChild ();
		foreach (Item item in sLevelCfg.GetExtraRewards()) {
			GameObject itemPref = ExtraRewards.AddChild (RewardsPrefab);
			itemPref.GetComponent<ChItemPref> ().Show (item, false);
		}
	
		createModel ();
		
		// Only one button shows: challenge while incomplete, claim when the counts are exactly
		// equal. A completed count above ChCount gives a ratio above 1, and then neither button is
		// active.
		BtnChal.SetActive (targetPercent < 1f);
		BtnGet.SetActive (targetPercent == 1f);
	
	}
	
	void Update ()
	{
		if (PercentSlider.value != targetPercent) {
			
			// With Time.deltaTime as t, each frame closes that fraction of the remaining gap; at
			// 60 fps this is about 1.7 percent, which eases out. The 0.01 snap ends the approach,
			// and once the value equals the target exactly, the outer check stops all further
			// work.
			PercentSlider.value = Mathf.Lerp (PercentSlider.value, targetPercent, Time.deltaTime);
			if (Mathf.Abs (targetPercent - PercentSlider.value) <= 0.01f) {
				PercentSlider.value = targetPercent;
			}
			// The cast truncates, so 0.599 shows as 59%.
			PercentLbl.text = (int)(PercentSlider.value * 100) + "%";
		}
	}
	
	void createModel ()
	{
		// All four anchors are cleared so that only the current reward's model remains.
		RolePos.DeleteAllChild ();
		WeaponPos.DeleteAllChild ();
		PetPos.DeleteAllChild ();
		DevicePos.DeleteAllChild ();
		int itemId = sLevelCfg.MainRewardId;

		// Item ids map to model kinds by range: roles start at 100, equipment at 850, pets at 31
		// and devices at 300. Each range spans its manager's count; with 5 roles, ids 100 to 104
		// are roles.
		int roleMinID = 100;
		int roleCount = RoleManager.instance.GetRoleCount ();
		int equipMidID = 850;
		int equipCount = EquipManagerV2.instance.GetEquipCount ();
		int petMinId = 31;
		int petCount = PetManager.SharedPetManager ().GetPetCount ();
		int deviceMinID = 300;
		int deviceCount = DeviceManager.instance.DeviceCount;
		
		ModelName.text = ItemManager.instance.GetItem (itemId).name;
		
		GameObject go;
		
		// The ranges are tested in this order, and the first match decides the model kind.
		if (itemId >= roleMinID && itemId < roleMinID + roleCount) {
			//人物
			
			go = RolePos.AddChild (RoleManager.instance.GetRoleModelWithWeapon (itemId));
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			UIAnimatorControl ctl = go.GetComponent<UIAnimatorControl> ();
			// The animation index is the offset from 100, so role id 102 plays index 2.
			ctl.PlayIdle (itemId - roleMinID);
			ModelQuality.SetSprite (RoleManager.instance.getRoleAttr (itemId).QualityImg);
			
		} else if (itemId >= equipMidID && itemId < equipMidID + equipCount) { 
			//武器
			
			go = EquipManagerV2.instance.GetEquipModel (itemId, WeaponPos);
			
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			go.GetComponent<UIWeaponModelController> ().SetPars (false);
			ModelQuality.SetSprite (EquipManagerV2.instance.GetEquipAttribute (itemId).m_Config.QualityImg);
			
		} else if (itemId >= petMinId && itemId < petMinId + petCount) { 
			//宠物
			
			go = PetModelManager.SharedPetModelManager ().GetPetModel (itemId, ModelType.UIModel);
			// The pet model is fetched first and then attached to PetPos, while equipment and
			// device models receive their anchor as an argument.
			go.transform.SetParentAndInit (PetPos);
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			PetAnimsCtrl ctl = go.GetComponent<PetAnimsCtrl> ();
			ctl.PlayUISelect (itemId, false);
			
			ModelQuality.SetSprite (PetManager.SharedPetManager ().GetPetAttribute (itemId).m_Config.QualityImg);
			
		} else if (itemId >= deviceMinID && itemId < deviceMinID + deviceCount) { 
			//遥控器
			
			go = DeviceManager.instance.GetDeviceModel (itemId, DevicePos);
			
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			ModelQuality.SetSprite (DeviceManager.instance.GetDeviceConfig (itemId).QualityImg);
			
		} else {
			// No model is spawned, and ModelQuality keeps whatever sprite it showed before.
			HowinLog.Error ("没有[MainRewardId = " + itemId + "]对应的模型!");
		}
	}
	

	public void StartChallenge ()
	{
        
		MusicManager.instance.PlayBtnClick ();
		// SpecialLvChCount is the remaining attempt count shown in ChCountLbl;
		// ChallengeResultPanel decrements it after a successful run.
		if (ModelLevelManager.instance.SpecialLvChCount > 0) {
			
			// enterGame takes no level argument, so the level is passed in through CurLevelID
			// beforehand.
			ModelLevelManager.instance.CurLevelID = sLevelCfg.LevelId;
			
			EnterGameResult result = ModelLevelManager.instance.enterGame ();
			if (result == EnterGameResult.OK) {
				LTUIInterface.instance.CurLevelType = LevelType.Challenge;
				// ChallengeResultPanel.initPage reads CurChallengeId back to look up this config.
				LTUIInterface.instance.CurChallengeId = sLevelCfg.ChId;
				GameDataManager.setVal (G_DataType.ChallengeLevelId, sLevelCfg.LevelId);

				// When opened from the level list, the level and role panels are hidden too before
				// the scene switch.
				Hide ();
                if (openPos == (int)ChallengeFrom.normalLevel)
                {
                    UIManager.instance.HidePanel(PanelNames.GameLevelsPanel);
                    UIManager.instance.HidePanel("RolesPanel");
                }

				// Any result other than OK leaves the panel open without a message.
				LTUIInterface.instance.GoToLevelModelScene ();
			}
			
		} else {
			UIManager.instance.showAlertTip (LanguageManager.GetString ("今日挑战次数已用完"));
		}
        
        
	}
	
	public void OnClose ()
	{
		Hide ();
		if (openPos == (int)ChallengeFrom.normalLevel) { 
			//从关卡界面来的

			if (GameLevelsPanel.instance != null && GameLevelsPanel.instance.gameObject.activeSelf) {
				// The level page is refreshed only when that panel exists and is active.
				GameLevelsPanel.instance.RefershNewLevelPage (false);
			} 
		} else if (openPos == (int)ChallengeFrom.gameRun) { 
			//从一站到底来的(返回主UI)
			UIManager.instance.HidePanel (PanelNames.GameRun);
			// Coming from the game run, the GameRun panel is closed and LoadGameSceneUI is shown
			// with the same arguments that ChallengeResultPanel.OnClose uses.
			LoadGameSceneUI.Show (false, 1);
		}

	}
	
	public void GetRewards ()
	{
	
		// A state of 0 or below counts as unclaimed; ChallengeRewardPanel sets the state after the
		// extra rewards are granted.
		if (ModelLevelManager.instance.GetSpeLvState (sLevelCfg.ChId) <= 0) {
			ChallengeRewardPanel.Show (sLevelCfg, ChallengeRewardType.获得主奖励);
		} else {
			UIManager.instance.showAlertTip (LanguageManager.GetString ("奖励已领取"));
		}
	}
	
	public void OnPrevRewards ()
	{
		// Preview mode only displays the rewards; closing it grants nothing.
		ChallengeRewardPanel.Show (sLevelCfg, ChallengeRewardType.预览);
	}
	
}
