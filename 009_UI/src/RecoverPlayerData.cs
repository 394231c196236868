/*
 * Restores non-consumable iOS purchases once per install, on iPhone or when TestIOS simulates it.
 * After a PlayerPrefs guard and an explanation alert, it asks the payment manager to restore
 * transactions. For each restored product it raises the VIP level or adds every missing role or
 * pet item.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RecoverPlayerData : MonoBehaviour
{
	public void OnClickToRecoverPlayerData()
	{
		OnRestoreTransaction();
	}

	/// <summary>
	/// 恢复应用内购买
	/// </summary>
	public void OnRestoreTransaction()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || TestIOS.instance.isTestIOS)
		{
			// Restore_Transcation becomes 1 as soon as any restore callback fires, so later taps
			// only show this tip.
			if (PlayerPrefs.GetInt("Restore_Transcation", 0) == 1)
			{
				UIManager.instance.showAlertTip("已经恢复过应用内购买，请勿重复恢复！");
				return;
			}

			IOSSDKManager.instance.ShowIOSAlertView("恢复功能说明", "当游戏卸载又重新安装时，\n点击”恢复“按钮，\n可以恢复该苹果账号上购买过的永久性物品\n(如角色、宠物、VIP等），\n但不包含钻石、金币等消耗性物品和游戏进度。", "恢复", "关闭", (index) =>
			{
				if (index.Equals("0"))
				{
					IOSPaymentManager.instance.restoreCompletedTransactions((result, chargeId, productIdentifier) =>
					{
						PlayerPrefs.SetInt("Restore_Transcation", 1);
						if (productIdentifier.Equals("com.dorteza.armorultraman.vip"))
						{
							VipManager.instance.levelUp();
							VipManager.instance.OnVIPLevelUp();
							UIManager.instance.showAlertTip("VIP已恢复");
						}
						else if (productIdentifier.Equals("com.dorteza.armorultraman.rolegift"))
						{
							// Adds one of each id from 100 up to the role count, skipping ids
							// already owned, so repeated callbacks do not duplicate items.
							for (int i = 100; i < 100 + RoleManager.instance.GetRoleCount(); i++)
							{
								if (ItemManager.instance.GetItem(i).Count <= 0)
								{
									ItemManager.instance.AddItem(i, 1);
								}
							}
							UIManager.instance.showAlertTip("奥特家族礼包已恢复");
						}
						else if (productIdentifier.Equals("com.dorteza.armorultraman.petgift"))
						{
							for (int i = 31; i < 31 + PetManager.SharedPetManager().GetPetCount(); i++)
							{
								if (ItemManager.instance.GetItem(i).Count <= 0)
								{
									ItemManager.instance.AddItem(i, 1);
								}
							}
							UIManager.instance.showAlertTip("宠物礼包已恢复");
						}
					});
				}
			});
		}
	}
}
