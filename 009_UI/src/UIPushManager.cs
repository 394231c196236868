/*
 * Loads the per-level PushItem list from the PushItemConfig file and answers push requests by
 * finding the first item for a level and delegating to it. It also has a standalone type picker
 * that uses plain numbers. Two editor context-menu commands write sample or adjusted configs back
 * to the same file.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIPushManager : MonoBehaviour
{
	private const string PushConfigName = "PushItemConfig";

	public static UIPushManager instance;

	public List<PushItem> pItems = new List<PushItem>();

	void Awake()
	{
		instance = this;
	}

	public void Initialize()
	{
		// OnCfgUpdateResult reloads whenever this config reports an update; pItems is passed by
		// ref so the loader can replace the list.
		FileUtil.loadConfig<List<PushItem>>(PushConfigName, ref pItems, OnCfgUpdateResult, false);
	}

	private void OnCfgUpdateResult(string cfgName)
	{
		if (cfgName == PushConfigName)
		{
			Initialize();
		}
	}

	/// <summary>
	/// 获取推送类型信息
	/// </summary>
	/// <returns>The push message.</returns>
	/// <param name="levelID">Level ID.</param>
	/// <param name="position">Position.0关前，1关后胜利，2关后失败</param>
	public PushMessage GetPushMessage(int levelID, int position)
	{
		// Returns null when no item matches the level; otherwise it returns the item's own result,
		// which may also be null.
		PushMessage uiPushItem = new PushMessage();
		PushItem pItem = GetItem(levelID);

		if (pItem == null)
		{
			return null;
		}
		uiPushItem = pItem.GetPushMessage(position);

		return uiPushItem;
	}

	/// <summary>
	/// 获取推送类型
	/// </summary>
	public int GetPushType(int pushType = -1)
	{
		// Returns -1 when nothing is eligible, the requested type when eligible, a random eligible
		// one when not, and 0 when called with the default -1. Example: with list {1, 3}, request
		// 3 gives 3 and request 5 gives 1 or 3.
		List<int> list = GetRandomType();

		if (list == null || list.Count == 0)
		{
			return -1;
		}

		if (pushType != -1)
		{
			if (list.Contains(pushType))
			{
				return pushType;
			}
			else
			{
				pushType = -2;
			}
		}

		if (pushType == -2)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			return list[index];
		}

		return 0;
	}

	/// <summary>
	/// Same checks as PushItem.GetRandomType, but with numeric codes and VIP code 102 considered
	/// for every call.
	/// </summary>
	private List<int> GetRandomType()
	{
		List<int> list = new List<int>();

		/**
		 * 输出解锁角色消息：
		 * 1.推送消息类型于玩家未解锁的角色中推送该角色
		 */
		if (!RoleManager.instance.IsAllRoleUnlock())
		{
			list.Add(1);
		}

		/**
		 * 输出角色升级消息
		 */
		if (RoleManager.instance.CanCurRoleLevelUp())
		{
			list.Add(2);
		}

		/**
		 * 输出装备解锁消息
		 * 1.装备已全部解锁
		 */
		if (!DeviceManager.instance.IsAllDeviceGot())
		{
			list.Add(3);
		}

		/**
		 * 枪等级升级消息
		 * 1.玩家未拥有集输出解锁消息
		 * 2.该装备属于角色已拥有状态
		 * 3.装备未满级状态
		 */
		if (!DeviceManager.instance.IsCurDeviceMaxLevel(-1) && DeviceManager.instance.IsGetCurrentDevice())
		{
			list.Add(4);
		}

		/**
		 * 武器进化消息
		 * 1.当前角色武器拥有状态
		 * 2.不满级
		 */
		if (EquipManagerV2.instance.IsCurEquipEvolvable() && EquipManagerV2.instance.IsGetCurrentEquip())
		{
			list.Add(5);
		}

		/**
		 * 全部武器未解锁
		 */
		if (!EquipManagerV2.instance.IsAllWeaponGot())
		{
			list.Add(6);
		}

		//Pet
		/**
		 * 宠物未集齐添加获得宠物推送消息
		 */
		if (!PetManager.SharedPetManager().IsAllPetGot())
		{
			list.Add(7);
		}

		/**
		 * 宠物可进化全部资质、属性
		 */
		if (!PetManager.SharedPetManager().IsAllPetEvoleToMax())
		{
			list.Add(8);
		}

		//VIP
		if (VipManager.instance.hasNextLevel())
		{
			list.Add(102);
		}

		return list;
	}

	/// <summary>
	/// 获取推送内容
	/// </summary>
	/// <returns>The item.</returns>
	/// <param name="levelId">Level ID.</param>
	private PushItem GetItem(int levelId)
	{
		// The first match wins when several items share a levelId.
		for (int i = 0; i < this.pItems.Count; i++)
		{
			if (pItems[i].levelId == levelId)
			{
				return pItems[i];
			}
		}
		return null;
	}

	[ContextMenu("创造推送配置文件")]
	public void CreatePushConfig()
	{
		List<PushItem> pitems = new List<PushItem>();

		// Builds ten sample items for levels 1 to 10. Unity's int Random.Range excludes the upper
		// bound, so before types fall in 0..5, success types in 101..102, fail types in 201..205
		// and role ids in 101..105.
		for (int i = 0; i < 10; i++)
		{
			PushItem pitem = new PushItem();
			pitem.levelId = i + 1;
			pitem.beforePushType = Random.Range(0, 6);
			pitem.successPushType = Random.Range(101, 103);
			pitem.failPushType = Random.Range(201, 206);
			pitem.roleId = Random.Range(101, 106);
			pitem.levelDegree = 2;

			pitem.befroeDes = "这是第" + (i + 1) + "关的关前推送";
			pitem.successDes = "这是第" + (i + 1) + "关的胜利推送";
			pitem.failDes = "这是第" + (i + 1) + "关的失败推送";
			pitems.Add(pitem);
		}

		FileUtil.writeConfigToFile<List<PushItem>>(PushConfigName, pitems, false);
	}

	[ContextMenu("改变配置文件")]
	public void CreateConfigBy()
	{
		// Edits the loaded list in place, so pItems changes too before it is written out.
		List<PushItem> pitems = this.pItems;

		for (int i = 0; i < pitems.Count; i++)
		{
			pitems[i].isRandom = false;
			pitems[i].cardDes = "关卡难度降低";
			pitems[i].priceId = 15;
		}
		FileUtil.writeConfigToFile<List<PushItem>>(PushConfigName, pitems, false);
	}
}
