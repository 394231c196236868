/*
 * Offers an upgrade that raises a role to its max level in one step. Show stores the role id, and
 * initPage plays the opening tween, fills the name and both prices, builds the role and weapon
 * models, and counts the fight value up from zero. A successful purchase grants the role's weapon
 * if it is missing, plays the closing tween and opens RolesPanel. OnClose only plays a tween;
 * hiding happens in CloseDelay, which this class does not call itself.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class PushOneKeyPanel : IptvPanel
{
		private static PushOneKeyPanel instance;

		public Text RoleName;
		public Transform RolePos;	
		public PriceItem OneKeyPrice;
		public UI_SpriteLabel FightValueLbl;
		public Transform WeaponPos;
		public PriceItem OneKeyUpPrice;

		[HowinInspectorLabel("战力值滚动速度")]
		public int FightValueChangeSpeed = 1;

		private int roleId;
		private SimpleTweenAni[] panelAnis;
		private int curFgValue;
		private int targetFgValue;
	
		private void Awake()
		{
				instance = this;
		}

		public static void Show(int roleId, int depth = 0)
		{
				UIManager.instance.ShowPanel(PanelNames.PushOneKeyPanel, depth);
				instance.roleId = roleId;
				instance.initPage();
		}

		public static void Hide()
		{
				UIManager.instance.HidePanel(PanelNames.PushOneKeyPanel, false);
		}

		private void initPage()
		{
				// Tweens on this object: index 0 opens the panel and its duration delays the
				// fight-value count, while index 1 closes it.
				panelAnis = GetComponents<SimpleTweenAni>();
				if (panelAnis != null && panelAnis.Length > 0)
				{
						panelAnis[0].PlayForward();
				}
			
				Item tRoleItem = ItemManager.instance.GetItem(roleId);
				RoleName.text = tRoleItem.name;
				OneKeyPrice.Refresh(RoleManager.instance.getRoleAttr(roleId).oneKeyUpgradePrice, DataController.instance.AddButtonWord(false));
				OneKeyUpPrice.Refresh(RoleManager.instance.getRoleAttr(roleId).oneKeyUpgradePrice, DataController.instance.AddButtonWord(false));
				curFgValue = 0;
				// The target is the base fight value at the role's current Level, and the display
				// starts from 0.
				targetFgValue = (int)RolePropertyManager.instance.GetFightValueConfig(roleId).GetBaseValue(tRoleItem.Level);
				FightValueLbl.ShowContent("0");
				createModel();
				StartCoroutine("showFightValue");
		}

		public void OnBuyClick()
		{
				int price = RoleManager.instance.getRoleAttr(roleId).oneKeyUpgradePrice;
				// The upgrade is offered only below the max role level, so clicking at max does
				// nothing. The outcome is delivered to OnBuyResult.
				if (ItemManager.instance.GetItem(roleId).Level < RoleManager.instance.GetRoleMaxLevel())
				{
						PayTools.UpgradeMaxLevel(roleId, RoleManager.instance.GetRoleMaxLevel(), price, PayPos.弹出一键满级人物界面, OnBuyResult);
				}
		}
	
		/// <summary>
		/// Failure does nothing. On success, the role's equipment is added only when its count is
		/// 0, so repeated purchases never give a second copy.
		/// </summary>
		private void OnBuyResult(bool result)
		{
				if (result)
				{
						int countEquipId = EquipManagerV2.instance.GetEquipidByRole(roleId);
						if (ItemManager.instance.GetItem(countEquipId).Count == 0)
								ItemManager.instance.AddItem(countEquipId, 1);
						OnClose();
						RolesPanel.Show(roleId, true);
				}
		}
	
		private void createModel()
		{
				UI_TransformExtension.DeleteAllChild(RolePos);
				GameObject model = UI_TransformExtension.AddChild(RolePos, RoleManager.instance.GetRoleModelWithWeapon(roleId));
				UI_TransformExtension.SetRecursivelyLayer(model, LayerMask.NameToLayer("UI"));
				UIAnimatorControl ani = model.GetComponent<UIAnimatorControl>();
				// The select animation index is the role id minus 100, so role 100 plays index 0.
				ani.PlaySelect(roleId - 100);

				UI_TransformExtension.DeleteAllChild(WeaponPos);
				int equipId = EquipManagerV2.instance.GetEquipidByRole(roleId);
				GameObject weapon = EquipManagerV2.instance.GetEquipModel(equipId, WeaponPos);
				UI_TransformExtension.SetRecursivelyLayer(weapon, LayerMask.NameToLayer("UI"));
				UIWeaponModelController wCon = weapon.GetComponent<UIWeaponModelController>();
				wCon.SetPars(false);
		}
	
		/// <summary>
		/// Adds FightValueChangeSpeed each frame and clamps at the target. For example, a speed of
		/// 1 and a target of 250 take 250 frames; the speed must be positive for a positive target
		/// to ever be reached.
		/// </summary>
		private IEnumerator showFightValue()
		{
				yield return new WaitForSeconds(panelAnis[0].duration);
				while (curFgValue < targetFgValue)
				{
						curFgValue += FightValueChangeSpeed;
						if (curFgValue > targetFgValue)
								curFgValue = targetFgValue;
						FightValueLbl.ShowContent(curFgValue + "");
						yield return new WaitForEndOfFrame();
				}
		}

		public void OnClose()
		{
				if (panelAnis != null && panelAnis.Length > 0)
				{
						panelAnis[1].PlayForward();
				}
		}
	
		public void CloseDelay()
		{
				Hide();
		}
}
