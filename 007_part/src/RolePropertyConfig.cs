/*
 * For one role, computes five upgradable properties from the per-level rows in pConfigs and stores
 * their progress through PlayerUtils. Property ids 0–4 each select a value, a price and an unlock
 * level. Each property's level, its step count toward the next level and the fight value are saved
 * under keys that start with roleId. The property-system role level and experience use keys shared
 * by every instance. AddExperence raises that role level, property levels are capped by it, and
 * the one-key methods price and apply raising every unlocked property up to it. pConfigs and
 * unLevel must be filled before use.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleProperty
{
	public int id;
	public int level;
	public float value;
	public string price;
	public string Name;
	public int unlockLevel;
	public int upgradeCount;
	public int nowCount;
	
	public Item GetPriceItem()
	{
		// The price has the form "itemId_count", so "2_50" gives item 2 with count 50. Non-numeric
		// parts throw FormatException, and a missing "_" throws IndexOutOfRangeException.
		string[] s =  price.Split ('_');
		
		Item item = ItemManager.instance.CloneItem (int.Parse (s [0]), int.Parse (s [1]));
		return item;
	}
}

public class RolePropertyConfig {

	private const string PROPERTY = "ROLEPROPERTY";
	public List<LevelPropertyConfig> pConfigs = new List<LevelPropertyConfig>();
	public int roleId;
	
	public PropertyUnlockLevel unLevel;
	
	public RoleProperty GetRoleProperty(int propertyId, int _level = -1 )
	{
		RoleProperty property = new RoleProperty ();
		
		int level = -1;
		// The default of -1 means the saved level is used.
		if (_level == -1) {
			level = GetPropertyLevel (propertyId);
		} else {
			level = _level;
		}
		property.level = level;
		property.Name = GetPropertyName (propertyId);
		property.id = propertyId;
		LevelPropertyConfig config = GetLvelPropertyByLevel(level);
		// With no row for this level, config is null and this line throws.
		property.upgradeCount = config.upgradeCount;
		switch (propertyId)
		{
			case 0:
				property.value = config.attackValue;
				property.price = config.attackPrice;
				property.unlockLevel = unLevel.attackUnlockLevel;
			break;
			
		case 1:
				property.value = config.critRate;
				property.price = config.critRatePrice;
				property.unlockLevel = unLevel.critRateUnlockLevel;
			break;
		
		case 2:
				property.value = config.critDemage;
				property.price = config.critDemagePrice;
				property.unlockLevel = unLevel.critDemageUnlockLevel;
			break;
			
		case 3:
				property.value = config.propDuration;
				property.price = config.propDurationPrice;
				property.unlockLevel = unLevel.propDuratuonUnlockLevel;
			break;
		
		case 4:
				property.value = config.coinAddition;
				property.price = config.coinAdditionPrice;
				property.unlockLevel = unLevel.coinAdditionUnlockLevel;
			break;
					
		// For an unknown id, value, price and unlockLevel keep their defaults (0, null, 0) after
		// the log.
		default:
				Debug.LogError(" id is out of range " + propertyId);
			break;
		}
		
		return property;
	}
	
	public float GetPropertyAdd(int propertyId)
	{
		int level = GetPropertyLevel (propertyId);
		
		float currentValue = GetRoleProperty (propertyId, level).value;
		// Needs a row for level - 1 as well; at level 1 that is a level 0 row. For example, 12 at
		// level 3 and 10 at level 2 give 2.
		float preValue = GetRoleProperty (propertyId, level - 1).value;
		
		return currentValue - preValue;
	}
	
	public LevelPropertyConfig GetLvelPropertyByLevel (int level)
	{
		foreach (LevelPropertyConfig config in pConfigs)
		{
			if (config.level == level) 
			{
				return config;
			}
		}
		
		Debug.LogError ("level is out of range");
		
		return null;
	}
	
	public string GetPropertyName (int id) 
	{
		switch (id)
		{
		case 0:
			return "攻击力";
		case 1:
			return "暴击率";
		case 2:
			return "暴击伤害";
		case 3:
			return "道具持续时间";
		case 4:
			return "金币加成";
		default:
			Debug.LogError("id is out of range");
			return null;

		}
	}
	
	public int GetPropertyLevel (int id) 
	{
		// The key is roleId + "ROLEPROPERTY" + id, for example "101ROLEPROPERTY2"; a property
		// never saved counts as level 1.
		int level = PlayerUtils.GetInt(roleId.ToString () + PROPERTY + id, 1);
		return level;
	}

	public int GetOneKeyUpgradePrice()
	{
		int price = 0;

		int roleLvl = GetRoleLevel ();
		for (int i = 0; i < 5; i++) {
			// Only properties unlocked at the current role level count. Each level from the saved
			// level up to roleLvl - 1 costs its row's price count times upgradeCount, with item 1
			// weighted ×1000. For example, a property at level 2, role level 4, and rows priced
			// "2_10" with upgradeCount 3 cover levels 2 and 3, giving 60.
			if(roleLvl >= GetRoleProperty (i).unlockLevel)
			{
				for (int p = GetPropertyLevel (i); p < roleLvl; p ++) {
					RoleProperty proP = GetRoleProperty (i, p);
					Item item = proP.GetPriceItem ();
					if (item.itemId == 2) {
						price += item.Count * proP.upgradeCount;
					} else if (item.itemId == 1) {
						price += item.Count * proP.upgradeCount * 1000;
					} else {
						Debug.LogError("这个人物属性的价格既不是金币也不是钻石");
					}
				}
			}
		}
		return price;
	}

	public int GetOnekeyUpgradeCount () 
	{
		int count = 0;
		
		int roleLvl = GetRoleLevel ();
		for (int i = 0; i < 5; i++) {
			if(roleLvl >= GetRoleProperty (i).unlockLevel)
			{
				for (int p = GetPropertyLevel (i); p < roleLvl; p ++) {
					RoleProperty proP = GetRoleProperty (i, p);
					count += proP.upgradeCount;
				}
				// Subtracts the steps already made toward the property's next level.
				count -= GetUpgradeCount(i);
			}
		}
		return count;
	}
	
	public bool OnekeyUpgradeProperty(int roleId, PayPos pos)
	{
		int roleLvl = GetRoleLevel ();
		
		LogSender.SaveIntentPayInfo(PayReason.RolePropertyUpgradeOneKey, 1010, roleLvl, roleId, pos);
		
		// Takes 20% off and truncates, so 60 becomes 48. A result of zero means nothing is left to
		// upgrade, and the method returns false.
		int buyDiamondPrice = (int)(GetOneKeyUpgradePrice () * GetOneKeyDisCount());
		
		if (buyDiamondPrice <= 0) {
			return false;				
		}
		
		if (ItemManager.instance.UseItem (2, buyDiamondPrice)) {
			
			// The fight value grows by the undiscounted price.
			AddFightValue(GetOneKeyUpgradePrice());
			
			for (int i = 0; i < 5; i++) {
				if(roleLvl >= GetRoleProperty (i).unlockLevel)
				{
					SetPropertyLevel(i, roleLvl);
				}
			}
		} else {
			// The purchase of item 2 is capped at 500000; on success the whole method runs again.
			// The method returns true even while the purchase is pending.
			int minBuy = 0;
			if(buyDiamondPrice >= 500000)
			{
				minBuy = 500000;
			}
			else
			{
				minBuy = buyDiamondPrice;
			}

			PaymentManager.instance.StartBuyItem(-1, 2, minBuy, (bResult, param1, param2) => {
				if(bResult)
				{
					OnekeyUpgradeProperty(roleId, pos);
				}
			});
		}
		return true;
	}

	public float GetOneKeyDisCount()
	{
		return 0.8f;
	}

	public bool IsAllPropertyMaxLevel () {
		for (int i = 0; i < 5; i++) 
		{
			// A property counts as maxed once its level has reached the role level, or while it is
			// still locked.
			if (GetPropertyLevel (i) < GetRoleLevel () && GetRoleProperty (i).unlockLevel <= GetRoleLevel ()) {
				return false;
			}
		}
		return true;
	}

	public List<int> GetUnMaxProperty () {
		List<int> list = new List<int> ();
		for (int i = 0; i < 5; i++) 
		{
			if (GetPropertyLevel (i) < GetRoleLevel () && GetRoleProperty (i).unlockLevel <= GetRoleLevel ()) {
				list.Add(i);
			}
		}
		return list;
	}
	
	public void SetPropertyLevel (int id, int level) 
	{
		int d = PlayerUtils.GetInt(roleId.ToString () + PROPERTY + id, 1);
		
		// The read uses the same default of 1, so setting a never-saved property to 1 returns here
		// without an event.
		if (d == level) 
		{
			return;
		} 
		else 
		{
			// Reaching MaxLvel stores 8 as the step count.
			if (level >= MaxLvel)
			{
				SetUpgradeCount(8, id);
			}

			PlayerUtils.Save (roleId.ToString () + PROPERTY + id, level);
			
			UI_RolePropertyUpgradeEvent e = new UI_RolePropertyUpgradeEvent (id);
			GameEventDispatcher.dispatcherEvent("RolePropertyUpgradeEvent",e);
		}
	}

	public int GetRoleLevel () 
	{
		// This key is not prefixed by roleId, so every instance shares one role level.
		return PlayerUtils.GetInt ("roleLvelInProperty", 1);
	}

	public void SetRoleLevel (int level) 
	{
		// Levels above MaxLvel, or not above the current level, are ignored, so the level only
		// rises.
		if (level > MaxLvel)
		{
			return;
		}
		if (level > GetRoleLevel ()) {
			PlayerUtils.Save ("roleLvelInProperty", level);
			ItemUpgradeEvent e =new ItemUpgradeEvent ((ItemID)RealID.RealIDEnum.Role);
			GameEventDispatcher.dispatcherEvent("ItemUpgradeEvent",e);
		}
	}
	
	public int Experience 
	{
		get
		{
			return PlayerUtils.GetInt("rolePropertyExperence" , 0);
		}
		private set
		{
			PlayerUtils.Save("rolePropertyExperence",value);
		}
	}
	
	public void AddExperence (int exNum) 
	{
		Experience += exNum;
		int rLvl = GetRoleLevel ();
		LevelPropertyConfig config = GetLvelPropertyByLevel (rLvl);
		// Carries surplus across levels. For example, thresholds of 100 at level 1 and 200 at
		// level 2 turn 350 experience at level 1 into level 3 with 50 left. A missing row makes
		// config null and the loop throws.
		while (Experience >= config.experence && rLvl < MaxLvel) 
		{
			if (rLvl < MaxLvel)
			{
				Experience -= config.experence;
				rLvl ++;
				config = GetLvelPropertyByLevel (rLvl);
				SetRoleLevel(rLvl);
			}
		}
		
		if (rLvl >= MaxLvel)
		{
			// At the top level, experience is pinned to 3900.
			Experience = 3900;
		}
	}
	
	private void SetUpgradeCount (int count, int propertyId) 
	{
		PlayerUtils.Save (roleId.ToString () + "PropertyUpgradeCount" + propertyId, count);
	}
	
	public int GetUpgradeCount (int propertyId)
	{
		return PlayerUtils.GetInt (roleId.ToString () + "PropertyUpgradeCount" + propertyId, 0);
	}
	
	public void AddUpgradeCount(int count, int propertyId)
	{
		int cruCount = GetUpgradeCount (propertyId);
		cruCount += count;
		
		int level = GetPropertyLevel (propertyId);
		LevelPropertyConfig config = GetLvelPropertyByLevel (level);
		// Raises at most one level per call and carries the remainder. For example, upgradeCount
		// 5, a stored 3 and an added 4 save 2 and go up one level.
		if (cruCount >= config.upgradeCount) 
		{
			cruCount -= config.upgradeCount;
			SetUpgradeCount(cruCount, propertyId);
			
			// SetPropertyLevel may then overwrite the saved remainder with 8 when the new level
			// reaches MaxLvel; level 30 does the same here.
			SetPropertyLevel (propertyId, level + 1);
			if (level + 1 >= 30)
			{
				SetUpgradeCount(8, propertyId);
			}
		} 
		else
		{
			SetUpgradeCount (cruCount, propertyId);
		}
	}
	
	public void AddFightValue(int coinCount)
	{
		// Adds coinCount × 0.3 + 15, truncated, so 60 coins add 33.
		SetFightValue(FightValue + (int)(coinCount * 0.3f + 15));
	}
	
	public int FightValue
	{
		get
		{
			// Defaults to 5 × (roleId - 99), so role 101 starts at 10. The setter is empty, and
			// writes go through SetFightValue.
			return PlayerUtils.GetInt(roleId.ToString() + "RoleFightValue", (5 * (roleId - 100 + 1)));
		}
		private set
		{
		}
	}
	
	public void SetFightValue(int value)
	{
		
		PlayerUtils.Save (roleId.ToString () + "RoleFightValue", value);
	}

	public int MaxLvel
	{
		get
		{
			// The row count serves as the top level, which relies on rows numbered 1 to Count.
			return pConfigs.Count;
		}
	}
}
