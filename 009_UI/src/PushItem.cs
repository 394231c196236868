/*
 * Holds one level's push configuration and turns it into a PushMessage for a position: 0 before
 * the level, 1 after a win, 2 after a loss. GetPushMessage starts from the configured type and
 * text. It then checks both the type and the target id against what the player can still use,
 * swapping in random eligible ones. GetPushType and GetPushId write to the shared pm field, so
 * they must run after GetPushMessage has created it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PushItem
{
	public int levelId;
	public bool isRandom;
	public int beforePushType;
	public int successPushType;
	public int failPushType;

	public int roleId;   //获得角色类型
	public int levelDegree;
	public int propertyId;
	public int priceId;

	public string befroeDes;
	public string successDes;
	public string failDes;
	public string cardDes;

	/// <summary>
	/// Message being built by the current GetPushMessage call; each call replaces it.
	/// </summary>
	private PushMessage pm;

	public PushMessage GetPushMessage(int position)
	{
		pm = new PushMessage();
		// Any other position keeps the new message's default type and description before the
		// checks below.
		if (position == 0)
		{
			pm.pushType = (PushMessageType)beforePushType;
			pm.positionDes = befroeDes;
		}
		else if (position == 1)
		{
			pm.pushType = (PushMessageType)successPushType;
			pm.positionDes = successDes;
		}
		else if (position == 2)
		{
			pm.pushType = (PushMessageType)failPushType;
			pm.positionDes = failDes;
		}

		// Random items ignore the configured type and text and pick from the currently eligible
		// types.
		if (isRandom)
		{
			pm.pushType = GetPushType();
			pm.positionDes = GetPositionDes(pm.pushType);
		}
		// The id from GetItemID is only a preference; GetPushId below keeps it while it is still a
		// valid target.
		pm.itemIdOrDegree = GetItemID((int)pm.pushType);
		if (pm.pushType == PushMessageType.NOType)
		{
			return null;
		}
		// Example: a level configured with Role after every role is unlocked gets a random
		// eligible type with rewritten text; with nothing eligible the result is NOType and null
		// is returned.
		pm.pushType = GetPushType((int)pm.pushType, position);
		if (pm.pushType == PushMessageType.NOType)
		{
			return null;
		}
		pm.itemIdOrDegree = GetPushId((int)pm.pushType, pm.itemIdOrDegree);
		pm.priceId = priceId;
		pm.cardDes = cardDes;
		pm.levelDegree = levelDegree;


		return pm;
	}

	/// <summary>
	/// Fixed hint per type; types not listed return null.
	/// </summary>
	public string GetPositionDes(PushMessageType type)
	{
		switch (type)
		{
			case PushMessageType.Device:
				return "奥特曼应该有属于自己的装备!";
			case PushMessageType.Role:
				return "你需要一个强力的奥特曼!";
			case PushMessageType.UpDevice:
				return "升级神光棒，提升作战能力。";
			case PushMessageType.UpRole:
				return "升级人物可大幅提升战斗力。";
			case PushMessageType.Equip:
				return "升级武器，提升作战能力。";
			case PushMessageType.EquipNew:
				return "奥特曼应该有属于自己的武器!";
			case PushMessageType.VIP:
				return "VIP每天可领取大量奖励!";
			case PushMessageType.Pet:
				return "主人我好喜欢你。";

			case PushMessageType.PetEquip:
				return "主人我好想要新衣服。";
		}

		return null;
	}

	/// <summary>
	/// With pushType -1 it always picks at random; otherwise it keeps the requested type only while
	/// it is eligible. Every random pick also overwrites pm.positionDes.
	/// </summary>
	public PushMessageType GetPushType(int pushType = -1, int position = -1)
	{
		List<int> list = GetRandomType(position);

		if (list == null || list.Count == 0)
		{
			return PushMessageType.NOType;
		}

		if (pushType != -1)
		{
			if (list.Contains(pushType))
			{
				return (PushMessageType)pushType;
			}
			else
			{
				int index = UnityEngine.Random.Range(0, list.Count);
				pm.positionDes = GetPositionDes((PushMessageType)list[index]);
				return (PushMessageType)list[index];
			}
		}
		else
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			pm.positionDes = GetPositionDes((PushMessageType)list[index]);
			return (PushMessageType)list[index];
		}
	}

	/// <summary>
	/// Lists the types worth pushing now by asking the role, device, equip, pet and VIP managers.
	/// </summary>
	private List<int> GetRandomType(int position)
	{
		List<int> list = new List<int>();

		/**
		 * 输出解锁角色消息：
		 * 1.推送消息类型于玩家未解锁的角色中推送该角色
		 */
		if (!RoleManager.instance.IsAllRoleUnlock())
		{
			list.Add((int)PushMessageType.Role);
		}

		/**
		 * 输出角色升级消息
		 */
		if (RoleManager.instance.CanCurRoleLevelUp())
		{
			list.Add((int)PushMessageType.UpRole);
		}

		/**
		 * 输出装备解锁消息
		 * 1.装备已全部解锁
		 */
		if (!DeviceManager.instance.IsAllDeviceGot())
		{
			list.Add((int)PushMessageType.Device);
		}

		/**
		 * 枪等级升级消息
		 * 1.玩家未拥有集输出解锁消息
		 * 2.该装备属于角色已拥有状态
		 * 3.装备未满级状态
		 */
		if (!DeviceManager.instance.IsCurDeviceMaxLevel(-1) && DeviceManager.instance.IsGetCurrentDevice())
		{
			list.Add((int)PushMessageType.UpDevice);
		}

		/**
		 * 武器进化消息
		 * 1.当前角色武器拥有状态
		 * 2.不满级
		 */
		if (EquipManagerV2.instance.IsCurEquipEvolvable() && EquipManagerV2.instance.IsGetCurrentEquip())
		{
			list.Add((int)PushMessageType.Equip);
		}

		/**
		 * 全部武器未解锁
		 */
		if (!EquipManagerV2.instance.IsAllWeaponGot())
		{
			list.Add((int)PushMessageType.EquipNew);
		}

		//Pet
		/**
		 * 宠物未集齐添加获得宠物推送消息
		 */
		if (!PetManager.SharedPetManager().IsAllPetGot())
		{
			list.Add((int)PushMessageType.Pet);
		}

		/**
		 * 宠物可进化全部资质、属性
		 */
		if (!PetManager.SharedPetManager().IsAllPetEvoleToMax())
		{
			list.Add((int)PushMessageType.PetEquip);
		}

		// The unbraced if wraps the VIP check, so VIP is offered only for positions other than 0.
		if (position != 0)
			//VIP
			if (VipManager.instance.hasNextLevel())
			{
				list.Add((int)PushMessageType.VIP);
			}


		return list;
	}

	/// <summary>
	/// 获取ID
	/// </summary>
	public int GetPushId(int pushType, int itemid)
	{
		// Builds the ids that fit the type. An empty list or an unlisted type keeps itemid. An
		// itemid outside a non-empty list is replaced by a random candidate, and the type's
		// default text is restored.
		List<int> list = new List<int>();
		switch (pushType)
		{
			case (int)PushMessageType.Role:
				list = RoleManager.instance.GetLockedRoleIds();
				break;

			case (int)PushMessageType.UpRole:
				list.Add(GameDataManager.getCurrentRoleId());
				break;

			case (int)PushMessageType.Device:
				list = DeviceManager.instance.GetLockedDeviceId();
				break;

			case (int)PushMessageType.UpDevice:
				// Example: current role index 2 gives 302 here and 852 for Equip.
				list.Add(300 + GameDataManager.getCurrentRoleIndex());
				break;

			case (int)PushMessageType.Equip:
				list.Add(850 + GameDataManager.getCurrentRoleIndex());
				break;

			case (int)PushMessageType.EquipNew:
				list = EquipManagerV2.instance.GetLockedEquipId();
				break;

			case (int)PushMessageType.Pet:
				list = PetManager.SharedPetManager().GetLockedIds();
				break;

			case (int)PushMessageType.PetEquip:
				list = PetManager.SharedPetManager().GetUnMaxPetIds();
				break;

			case (int)PushMessageType.VIP:
				list.Add(803);
				break;
		}

		if (list == null || list.Count == 0)
		{
			return itemid;
		}

		if (list.Contains(itemid))
		{
			return itemid;
		}
		else
		{
			pm.positionDes = GetPositionDes((PushMessageType)pushType);
			int index = UnityEngine.Random.Range(0, list.Count);
			return list[index];
		}
	}

	/// <summary>
	/// Default target id per type. Role uses the configured roleId. Device and equip ids are
	/// offsets from the current role id, so role 103 gives 303 and 853. Pet returns the first
	/// unowned id counting from 31, and 0 when all are owned.
	/// </summary>
	public int GetItemID(int pushType)
	{
		if (pushType == (int)PushMessageType.Role)
		{
			return roleId;
		}
		else if (pushType == (int)PushMessageType.UpRole)
		{
			return GameDataManager.getCurrentRoleId();
		}
		else if (pushType == (int)PushMessageType.Device)
		{
			int curRoleId = GameDataManager.getCurrentRoleId();
			return curRoleId - 100 + 300;
		}
		else if (pushType == (int)PushMessageType.UpDevice)
		{
			int curRoleId = GameDataManager.getCurrentRoleId();
			return curRoleId - 100 + 300;
		}
		else if (pushType == (int)PushMessageType.EquipNew)
		{
			int curRoleId = GameDataManager.getCurrentRoleId();
			return curRoleId - 100 + 850;
		}
		else if (pushType == (int)PushMessageType.Equip)
		{
			int curRoleId = GameDataManager.getCurrentRoleId();
			return curRoleId - 100 + 850;
		}
		else if (pushType == (int)PushMessageType.Pet)
		{
			for (int i = 31; i < 31 + PetManager.SharedPetManager().GetPetCount(); i++)
			{
				if (ItemManager.instance.GetItem(i).Count <= 0)
				{
					return i;
				}
			}
		}
		else if (pushType == (int)PushMessageType.PetEquip)
		{
			return GameDataManager.getCurrentPetId();
		}
		else if (pushType == (int)PushMessageType.VIP)
		{
			return 803;
		}

		return 0;
	}
}
