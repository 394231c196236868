/*
 * Shows a challenge's rewards in one of three modes chosen by ChallengeRewardType: a preview with
 * the model and extra rewards, the main reward model alone, or the list of extra items. Show
 * always uses depth 600, and its depth argument is unused. Closing in main-reward mode grants the
 * main item if none is owned and reopens the panel in extra-reward mode. Closing that mode grants
 * every extra item and marks the challenge claimed, which ends the chain.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ChallengeRewardPanel : IptvPanel
{
	private static ChallengeRewardPanel instance;
	public GameObject PrevObj;
	public GameObject ModelObj;
	public GameObject ItemsObj;
	
	public Text ModelNamePv;
	public Text ModelNameMd;
	public Transform RolePosPv;
	public Transform PetPosPv;
	public Transform WeaponPosPV;
	public Transform DevicePosPv;
	
	public Transform RolePosMd;
	public Transform PetPosMd;
	public Transform WeaponPosMd;
	public Transform DevicePosMd;
	
	public Transform ExtraRewardsPv;
	public Transform ExtraRewardsIm;
	public GameObject RewardsPrefab;
	
	SpecialLevelConfig slevelCfg;
	
	ChallengeRewardType chType;
	
	public void Awake ()
	{
		instance = this;
	}
	
	public static void Show (SpecialLevelConfig cfg, ChallengeRewardType _ctype, int depth = 0)
	{
		UIManager.instance.ShowPanel (PanelNames.ChallengeRewardPanel, 600);
		
		instance.slevelCfg = cfg;
		instance.chType = _ctype;
		
		instance.initPage ();
	}
	
	public static void Hide ()
	{
		UIManager.instance.HidePanel (PanelNames.ChallengeRewardPanel,true);
	}
	
	void initPage ()
	{
		// All three groups are hidden first, so only the current mode's group is visible when the
		// panel is reused.
		PrevObj.SetActive (false);
		ModelObj.SetActive (false);
		ItemsObj.SetActive (false);
		
		switch (chType) {
		case ChallengeRewardType.预览:
			PrevObj.SetActive (true);
			ModelNamePv.text = ItemManager.instance.GetItem (slevelCfg.MainRewardId).name;
			createModel ();
			foreach (Item item in slevelCfg.GetExtraRewards()) {
				GameObject itemPref = ExtraRewardsPv.AddChild (RewardsPrefab);
				// The second argument is false in the preview list and true in the extra-reward
				// list.
				itemPref.GetComponent<ChItemPref> ().Show (item, false);
			}
			
			break;
			
		case ChallengeRewardType.获得主奖励:
			ModelObj.SetActive (true);
			ModelNameMd.text = ItemManager.instance.GetItem (slevelCfg.MainRewardId).name;
			createModel ();
			break;
			
		case ChallengeRewardType.获得额外奖励:
			ItemsObj.SetActive (true);
			foreach (Item item in slevelCfg.GetExtraRewards()) {
				GameObject itemPref = ExtraRewardsIm.AddChild (RewardsPrefab);
				itemPref.GetComponent<ChItemPref> ().Show (item, true);
			}
			break;
			
		default:
			break;
		}
		
	}
	
	/// <summary>
	/// Uses the same id ranges as ChallengePanel.createModel, with the anchor set chosen by chType.
	/// initPage calls it only in preview and main-reward modes, so one of the two assignments in
	/// each branch runs.
	/// </summary>
	GameObject createModel ()
	{
		int itemId = slevelCfg.MainRewardId;
		GameObject go = null;
		
		int roleMinID = 100;
		int roleCount = RoleManager.instance.GetRoleCount ();
		int equipMidID = 850;
		int equipCount = EquipManagerV2.instance.GetEquipCount ();
		int petMinId = 31;
		int petCount = PetManager.SharedPetManager ().GetPetCount ();
		int deviceMinID = 300;
		int deviceCount = DeviceManager.instance.DeviceCount;
		
		
		if (itemId >= roleMinID && itemId < roleMinID + roleCount) {
			//人物
			
			if (chType == ChallengeRewardType.预览)
				go = RolePosPv.AddChild (RoleManager.instance.GetRoleModelWithWeapon (itemId));
			else if (chType == ChallengeRewardType.获得主奖励) 

				go = RolePosMd.AddChild (RoleManager.instance.GetRoleModelWithWeapon (itemId));
			
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			UIAnimatorControl ctl = go.GetComponent<UIAnimatorControl> ();
			ctl.PlayIdle (itemId - roleMinID);

			return go;
			
		} else if (itemId >= equipMidID && itemId < equipMidID + equipCount) { 
			//武器
			if (chType == ChallengeRewardType.预览)
				go = EquipManagerV2.instance.GetEquipModel (itemId, WeaponPosPV);
			else if (chType == ChallengeRewardType.获得主奖励) 

				go = EquipManagerV2.instance.GetEquipModel (itemId, WeaponPosMd);
			
			// The weapon controller is configured before the layer change, as in ChallengePanel.
			go.GetComponent<UIWeaponModelController> ().SetPars (false);
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));

			return go;
			
		} else if (itemId >= petMinId && itemId < petMinId + petCount) { 
			//宠物
			
			go = PetModelManager.SharedPetModelManager ().GetPetModel (itemId, ModelType.UIModel);
			// The pet model is fetched once and then attached to the anchor for the current mode.
			if (chType == ChallengeRewardType.预览)
				go.transform.SetParentAndInit (PetPosPv);
			else if (chType == ChallengeRewardType.获得主奖励) 

				go.transform.SetParentAndInit (PetPosMd);
			
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));
			PetAnimsCtrl ctl = go.GetComponent<PetAnimsCtrl> ();
			ctl.PlayUISelect (itemId, false);

			return go;
			
		} else if (itemId >= deviceMinID && itemId < deviceMinID + deviceCount) { 
			//遥控器

			if (chType == ChallengeRewardType.预览)
                go = DeviceManager.instance.GetDeviceModel(itemId, DevicePosPv);
			else if (chType == ChallengeRewardType.获得主奖励) 
                go = DeviceManager.instance.GetDeviceModel(itemId, DevicePosMd);
			
			go.SetRecursivelyLayer (LayerMask.NameToLayer ("UI"));

			return go;
			
		} else {
			// After the error is logged, the method returns null.
			HowinLog.Error ("没有[MainRewardId = " + itemId + "]对应的模型!");
		}
		return go;
	}
	
	public void OnClose ()
	{
		switch (chType) {
		case ChallengeRewardType.预览:
			Hide ();
			break;
			
		case ChallengeRewardType.获得主奖励:
			Item item = ItemManager.instance.GetItem (slevelCfg.MainRewardId);
			// The main item is added only when none is owned, so an owned reward is not duplicated
			// but the flow still continues to the extra rewards.
			if (item.Count <= 0) {
				ItemManager.instance.AddItem (slevelCfg.MainRewardId, 1);
				UIManager.instance.showAlertTip (LanguageManager.GetString ("恭喜你获得") + item.name);
			}
			Hide ();
			// Hide followed by Show reuses the same instance and config in extra-reward mode.
			Show (slevelCfg, ChallengeRewardType.获得额外奖励);
			break;
			
		case ChallengeRewardType.获得额外奖励:
                List<Item> extRs = slevelCfg.GetExtraRewards();
                string Txts = LanguageManager.GetString("恭喜你获得");
                foreach (Item it in extRs)
                {
                    ItemManager.instance.AddItem(it.itemId, it.Count);
                    // Count and name are joined without a space, one item per line; items with
                    // counts 2 and 5 append "2" plus the first name and "5" plus the second, each
                    // followed by a newline.
                    Txts += it.Count + it.name + "\n";
                }
                UIManager.instance.showAlertTip(Txts);
			
				// Marks the challenge claimed; ChallengePanel.GetRewards and
				// ChallengeResultPanel.OnClickChest check this state.
				ModelLevelManager.instance.SetSpeLvState (slevelCfg.ChId);
			
				Hide ();
			break;
		}
	}
}
