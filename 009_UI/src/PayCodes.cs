/*
 * Integer payment codes, grouped in bands of tens: role unlock 1–5, role upgrade 10–13, resurrect
 * 30–34, prop purchase 40–46, pet 140–141, pet modules 170–176 and stamina 230–231. Several group
 * names share the value of the first code in their group, so a single switch over these codes
 * cannot list both names as cases.
 */
using UnityEngine;

public class PayCodes
{
    /// <summary>
    /// Same value as PAY_UNLOCK_ROLE1, so comparing against either name matches the same code.
    /// </summary>
    public const int PAY_UNLOCK_ROLE = 1;
    /// <summary>1
    /// 能够解锁角色购买酷酷鲨  
    /// 上限 = 商店所有道具数最多
    /// </summary>
    public const int PAY_UNLOCK_ROLE1 = 1;
    public const int PAY_UNLOCK_ROLE2 = 2;
    public const int PAY_UNLOCK_ROLE3 = 3;
    public const int PAY_UNLOCK_ROLE4 = 4;
    public const int PAY_UNLOCK_ROLE5 = 5;

    public const int PAY_UPGRADE_ROLE = 10;
    /// <summary>10
    /// 角色升级能力
    /// </summary>
    public const int PAY_UPGRADE_ROLE1_2 = 10;
    public const int PAY_UPGRADE_ROLE2_3 = 11;
    public const int PAY_UPGRADE_ROLE3_4 = 12;
    public const int PAY_UPGRADE_ROLE4_5 = 13;

    /// <summary>
    /// Sits alone between the upgrade band, which ends at 13, and the resurrect band, which starts
    /// at 30.
    /// </summary>
    public const int PAY_QUICK_UPGRADE_ROLE = 20; //快速升级按钮

    public const int PAY_RESURRECT = 30;
    public const int PAY_RESURRECT_20 = 31;
    public const int PAY_RESURRECT_70 = 32;
    public const int PAY_RESURRECT_180 = 33;
    /// <summary>
    /// 购买1个复活道具包
    /// </summary>
    public const int PAY_RESURRECT_DIAMOND = 34;

    /// <summary>
    /// 购买单个道具入口
    /// </summary>
    public const int PAY_BUY_PROP = 40;
    public const int PAY_BUY_PROP_SHARK = 40;
    public const int PAY_BUY_PROP_MAGNET = 41;
    public const int PAY_BUY_PROP_SHIELD = 42;
    /// <summary>
    /// The store variants 43 to 45 repeat shark, magnet and shield as codes separate from 40 to 42.
    /// </summary>
    public const int PAY_BUY_PROP_SHARK_STORE = 43;
    public const int PAY_BUY_PROP_MAGNET_STORE = 44;
    public const int PAY_BUY_PROP_SHIELD_STORE = 45;
    
    public const int PAY_BUY_PROP_DOUBLE_COIN = 46;

    
    /// <summary>
    /// 购买免费钻石宝箱类目
    /// </summary>
    public const int PAY_GIFT_BOX = 50;
    /// <summary>
    /// 商店界面充钻石
    /// 购买商店单个道具/购买一个道具包
    /// </summary>
    public const int PAY_SHOP = 100;
    public const int PAY_SHOP_DOUBLE_COIN = 101;

    /// <summary>
    /// 免费转运的入口
    /// </summary>
    public const int PAY_LOTTERY = 130;

    /// <summary>
    /// 购买宠物的入口
    /// </summary>
    public const int PAY_PET = 140;
    public const int PAY_CALL_PET = 140;
    public const int PAY_PET_GIFT = 141;
    public const int PAY_SKILL = 150;  // 技能不再使用

	/// <summary>
	/// Together with PAY_PET_MODULES_END, this marks the band from 170 to 220; the codes defined
	/// inside it run only from 170 to 176.
	/// </summary>
	public const int PAY_PET_MODULES = 170;
    public const int PAY_BUY_EGG_NORMAL = 170;
    public const int PAY_BUY_FOOD1 = 171;
    public const int PAY_BUY_FOOD2 = 172;
    public const int PAY_BUY_PET_NET = 173;
    public const int PAY_EVOLUE_PET = 174;
    public const int PAY_EVOLUE_PET_SUPER = 175;
    public const int PAY_BUY_EGG_Super = 176;
	public const int PAY_PET_MODULES_END = 220;

    /// <summary>
    /// 体力相关
    /// </summary>
    public const int PAY_GAME_LEVEL_MODULES = 230;
    public const int PAY_GAME_LEVEL_PHYSIC_COIN = 230; //无限生命金币消费
    public const int PAY_GAME_LEVEL_PHYSIC_DIAMOND = 231; //无限生命钻石消费
	/// <summary>
	/// Closes the stamina band that PAY_GAME_LEVEL_MODULES opens at 230; only 230 and 231 are
	/// defined inside it.
	/// </summary>
	public const int PAY_GAME_LEVEL_MODULES_END = 250;
   
    



}
