/*
 * Runs weapon upgrading. It loads the UIArmorConfig and UIArmorLevelConfig tables and keeps each
 * weapon's level and upgrade progress in PlayerUtils, under keys built from the weapon id; the
 * Level of the weapon's ItemManager item is its evolution stage. Purchases first try
 * ItemManager.UseItem. When that returns false, they call PaymentManager.StartBuyItem with a
 * callback that, on success, replays the same purchase for the weapon id saved in a field. Weapon
 * ids run from 1100, one per role id from 100, and stage caps come from config 1100.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 武器的强化界面
/// </summary>
public class UIArmorManager : MonoBehaviour {

    public static UIArmorManager instance;
    UIArmorConfig weaponConfig;
    public List<UIArmorConfig> armorConfigs;
    List<UIArmorLevelConfig> levelConfigs;


    #region UIPart


    /// <summary>
    /// Weapon awaiting a one-key evolution; OneKeyLackCurrencyResult and OneKeyEvoResult read it
    /// back.
    /// </summary>
    int weaponID;
    /// <summary>
    /// Saved with curPayPos so that a successful top-up can replay OnBuyUpgradeCount or
    /// OnBuyEvoLevel for the same weapon.
    /// </summary>
    int buyWeaponId;
    PayPos curPayPos;
    void Awake() {
        instance = this;
    }
    public void Initialize() {
        // Both loads share OnCfgUpdateResult, which reruns all of Initialize when either table
        // name comes back. Both lists are then reread and every armor config is bound again.
        FileUtil.loadConfig<List<UIArmorLevelConfig>>("UIArmorLevelConfig", ref levelConfigs,OnCfgUpdateResult);
        FileUtil.loadConfig<List<UIArmorConfig>>("UIArmorConfig", ref armorConfigs, OnCfgUpdateResult);
        for(int i = 0; i< armorConfigs.Count; i++) {
            armorConfigs[i].BindData();
        }
    }
    void OnCfgUpdateResult( string cfgName) {//用于确认配置表是否加载成功     
        if(cfgName == "UIArmorConfig" || cfgName== "UIArmorLevelConfig") {
            Initialize();
        }
    }
    public int GetWeaponIdByRole(int roleId) {
        // Role 102 maps to weapon 1102.
        return roleId - 100 + 1100;
    }
    /// <summary>
    /// 获取武器指定进化等级的价格
    /// </summary>
    /// <param name="weaponId"></param>
    /// <param name="evoLevel"></param>
    /// <returns></returns>
    public int GetWeaponEvoPriceId(int weaponId,int evoLevel) {
        UIArmorConfig _cfg = GetArmorConfig(weaponId);
        // The result is 0 at stage 3 and 1 at every other stage.
        if (evoLevel == 3) {
            return 0;
        }
        return 1;
    }
    public int GetWeaponOneKeyEvoPrice(int weaponId, int evoLevel) {
        UIArmorConfig _cfg = GetArmorConfig(weaponId);
        // Stage 3 returns 0 before the config is used; other stages read oneKeyPrice entry stage -
        // 1.
        if (evoLevel == 3) {
            return 0;
        }
        return _cfg.GetOneKeyEvoPrice(evoLevel);
    }
    public UIArmorConfig GetArmorConfig(int armorId = 1100) {
        // Searches linearly by armorId and returns null when nothing matches; the default id is
        // 1100.
        for(int i = 0; i < armorConfigs.Count; i++) {
            if(armorConfigs[i].armorId == armorId) {
                return armorConfigs[i];
            }
        }
        return null;
    }
    public void OnBuyUpgradeCount(int weaponId, PayPos pos) {//玩家点击购买按钮
        buyWeaponId = weaponId;
        curPayPos = pos;
        // The intent log gets the item's Level and the next weapon level. The price is the first
        // item parsed from the upgradePrice of the level config for the weapon's saved level.
        int _level = GetArmorLevel(weaponId);
        LogSender.SaveIntentPayInfo(PayReason.Upgrade_Weapon, weaponId, ItemManager.instance.GetItem(weaponId).Level, _level+1, pos);
        Item _updgradeItem = GetLevelUpgradeItem(weaponId, _level);
        // When UseItem accepts the item and count, one step of progress is added. Otherwise
        // PaymentManager is asked to buy that item and count, and LackCurrencyResult re-enters
        // this method.
        if (ItemManager.instance.UseItem(_updgradeItem.itemId, _updgradeItem.Count)) {
            AddUpgradeCount(weaponId);
        } else {
            PaymentManager.instance.StartBuyItem(-1, _updgradeItem.itemId, _updgradeItem.Count, LackCurrencyResult);
        }
    }
    void LackCurrencyResult(bool result, int cid, int num) {
        // A false result drops the purchase; true retries the whole spend with the stored weapon
        // and position.
        if (result) {
            OnBuyUpgradeCount(buyWeaponId, curPayPos);
        }
    }
    public  UIArmorLevelConfig GetLevelConfig(int weaponId, int level) {
        // Matches only on levelId, so every weapon shares one level table; returns null when the
        // level is absent.
        foreach(UIArmorLevelConfig _cfg in levelConfigs) {
            if(_cfg.levelId == level) {
                return _cfg;
            }
        }
        return null;
    }
    /// <summary>
    /// 购买升阶
    /// </summary>
    /// <param name="weaponId"></param>
    /// <param name="pos"></param>
    public void OnBuyEvoLevel(int weaponId, PayPos pos) {
        buyWeaponId = weaponId;
        curPayPos = pos;
        int _level = GetArmorLevel(weaponId);
        int _evoLevel = GetEvoLevel(weaponId);
        LogSender.SaveIntentPayInfo(PayReason.Upgrade_Weapon, weaponId, ItemManager.instance.GetItem(weaponId).Level, _level+1, pos);
        PayPrice _price = GetBuyEvolevelPrice(weaponId);
        // Only Jewel prices are handled; any other pay type ends the call without spending or
        // evolving.
        if (_price.payType == PayType.Jewel) {
            if (ItemManager.instance.UseItem(_price.itemId, (int)_price.payNum)) {
                AddEvoLevel(weaponId);
            } else {
                PaymentManager.instance.StartBuyItem(-1, _price.itemId, (int)_price.payNum, EvoLackCurrencyResult);
            }
        }
    }
    public PayPrice GetBuyEvolevelPrice(int weaponId) {
        int _evoLevel = GetEvoLevel(weaponId);
        UIArmorConfig _cfg = GetArmorConfig(weaponId);
        // At stage 3 the config gives price id 0, which is passed to PayTools.GetPrice like any
        // other id.
        int _evoPriceId = _cfg.GetEvoPriceId(_evoLevel);
        PayPrice _price = PayTools.GetPrice(_evoPriceId);
        return _price;
    }
    public void OnBuyOneKeyEvole(int armorId) {//魔石一键进阶
        // Saved first so that the retry and result callbacks act on this weapon.
        weaponID = armorId;
        UIArmorConfig _cfg = instance.GetArmorConfig(armorId);
        int _price = _cfg.GetOneKeyEvoPrice(GetEvoLevel(armorId));
        PayPrice _payPrice = PayTools.GetPrice(_price);
        if (_payPrice.payType == PayType.Jewel) {
            if (ItemManager.instance.UseItem(_payPrice.itemId, (int)_payPrice.payNum)) {
                OneKeyEvoResult(true);
            } else {
                PaymentManager.instance.StartBuyItem(-1, _payPrice.itemId, (int)_payPrice.payNum, OneKeyLackCurrencyResult);
            }
        }
    }
    void OneKeyLackCurrencyResult(bool result, int cid, int num) {
        if (result) {
            OnBuyOneKeyEvole(weaponID);
        }
    }
    /// <summary>
    /// Reached only after a successful spend; it forwards weaponID to AddEvoLevel.
    /// </summary>
    void OneKeyEvoResult(bool result) {
        if (result) {
            AddEvoLevel(weaponID);
        }
    }
    void EvoLackCurrencyResult(bool result,int cid, int num) {
        if (result) {
            OnBuyEvoLevel(buyWeaponId, curPayPos);
        }
    }
    /// <summary>
    /// 增加计数
    /// </summary>
    private void AddUpgradeCount(int weaponId) {
       
        // Example: the level needs 3 steps and 2 are saved. The count becomes 3, the level rises
        // and 0 is saved. At the stage cap the count is saved as 3 and keeps growing. The event is
        // dispatched on every call.
        int _level = GetArmorLevel(weaponId);       
        int _evoLevel = GetEvoLevel(weaponId);
        int _levelMaxCount = GetLevelConfig(weaponId, _level).upgradeCount;
        int _count = GetUpgradeCount(weaponId);//先获取已有
        _count++;////再+1
        if (_count >= _levelMaxCount) {//达到上限
            if(_level < GetArmorMaxLevel(_evoLevel)) {//判断是否可以强化
                _count -= _levelMaxCount;
                AddLevel(weaponId);
            }
        }
        SetUpgradeCount(weaponId, _count);//记录
        OnArmorUpgradeEvent _e = new OnArmorUpgradeEvent(weaponId);
        GameEventDispatcher.dispatcherEvent(OnArmorUpgradeEvent.Evt_Tag, _e);
    }
    /// <summary>
    /// 级别增加
    /// </summary>
    /// <param name="weaponId"></param>
    private void AddLevel(int weaponId) {
        // Rereads the saved level and stage; it raises the level by one unless the level equals
        // the current stage cap.
        int _level = GetArmorLevel(weaponId);
        int _evoLevel = GetEvoLevel(weaponId);
        //先判断进阶等级
        int _maxLevel = GetArmorMaxLevel(_evoLevel);
        if (_level == _maxLevel) {
            
        } else {
            _level++;
            SetWeaponLevel(weaponId, _level);
        }
    }
    public void AddEvoLevel(int weaponId) {
        // Below the last stage, progress resets and the saved level becomes the current stage cap
        // plus one; UpgradeItemTo is then asked for stage + 1. With "5,10,15" at stage 1, the
        // weapon moves to level 6. At the last stage, nothing changes.
        int _level = GetArmorLevel(weaponId);
        int _evoLevel = GetEvoLevel(weaponId);
        int _maxLevel = GetArmorMaxLevel(_evoLevel);
        if (_evoLevel < GetArmorMaxEvoLevel(1100)) {
            SetUpgradeCount(weaponId, 0);
            SetWeaponLevel(weaponId, _maxLevel+1);
            ItemManager.instance.UpgradeItemTo(weaponId, _evoLevel + 1);
        }
    }
    /// <summary>
    /// 指定等级
    /// </summary>
    /// <param name="level"></param>
    private void SetWeaponLevel(int weaponId, int level) {
        // The level is saved under "UIWeaponLevel" plus the id; a weapon with nothing saved reads
        // as level 1.
        PlayerUtils.Save("UIWeaponLevel"+weaponId, level);
    }
    public int GetArmorLevel(int weaponId) {
        return PlayerUtils.GetInt("UIWeaponLevel" + weaponId, 1);
    }
    private void SetUpgradeCount(int weapond, int upgradeCount) {
        // Progress is saved under "UISetUpgradeCount" plus the id and reads as 0 when absent.
        PlayerUtils.Save("UISetUpgradeCount"+weapond, upgradeCount);
    }
    public int GetUpgradeCount(int weaponId) {
        return PlayerUtils.GetInt("UISetUpgradeCount" + weaponId, 0);
    }
    /// <summary>
    /// 武器列表
    /// </summary>
    public int GetArmorCount() {
        // Fixed at 5, matching the ids 1100 to 1104 that the loops below scan.
        return 5;
    }
    /// <summary>
    /// 当前进阶最大等级
    /// </summary>
    /// <param name="evoLevel"></param>
    /// <returns></returns>
    public int GetArmorMaxLevel(int evoLevel = 3) {        
        // Reads config 1100 whatever weapon is asked about; the default, stage 3, gives the final
        // cap.
        return GetArmorConfig(1100).GetMaxLevelCurEvo(evoLevel);
    }
    /// <summary>
    /// 武器最大等级级
    /// </summary>
    /// <param name="armorId"></param>
    /// <returns></returns>
    public int GetArmorMaxEvoLevel(int armorId = 1100) {
        return GetArmorConfig(armorId).GetMaxEvoLevel();
    }
    public int GetEvoLevel(int weaponID) {
       // The evolution stage is the Level of the weapon's item.
       return ItemManager.instance.GetItem(weaponID).Level;
    }
    public GameObject GetArmorModel(int weaponId) {
        // Weapon 1102 loads "Players/Weapon/Weapon3"; the copy is left without a parent.
        GameObject modelRes = Resources.Load("Players/Weapon/Weapon" + (weaponId-1100+1)) as GameObject;
        GameObject model = GameObject.Instantiate(modelRes);
        return model;
    }
    /// <summary>
    /// 不实例化
    /// </summary>
    /// <param name="weaponId"></param>
    /// <returns></returns>
    public GameObject GetArmorPrefab(int weaponId) {
        GameObject modelRes = Resources.Load("Players/Weapon/Weapon" + (weaponId - 1100 + 1)) as GameObject;
        return modelRes;
    }
    public GameObject GetLevelModel(int armorId, int level = 0) {
        string modelName;
        UIArmorConfig _cfg = GetArmorConfig(armorId);
        string[] modelStr = _cfg.GetModelStr();
        // Level 0 uses the first model, levels up to the model count use level - 1, and higher
        // levels use the last. With three models, level 5 picks the third.
        if (level == 0) {
            modelName = modelStr[0];
        } else if (level <= modelStr.Length) {
            modelName = modelStr[level - 1];
        } else {
            modelName = modelStr[modelStr.Length - 1];
        }
        GameObject modelRes = Resources.Load(modelName) as GameObject;
        GameObject model = GameObject.Instantiate(modelRes);
        return model;
    }
    /// <summary>
    /// 获取未解锁装备Id
    /// </summary>
    /// <returns></returns>
    public List<int> GetLockedArmorId() {
        List<int> lst = new List<int>();
        // Scans ids 1100 to 1104 and returns the itemId of each item whose Count is 0 or less.
        for(int i = 0; i < GetArmorCount(); i++) {
            Item _item = ItemManager.instance.GetItem(1100 + i);
            if (_item.Count <= 0) {
                lst.Add(_item.itemId);
            }
        }
        return lst;
    }

    /// <summary>
    /// 不实例化
    /// </summary>
    /// <param name="armorId"></param>
    /// <returns></returns>
    public GameObject GetLevelPrefab(int armorId, int level = 0) {
        string modelName;
        UIArmorConfig _cfg = GetArmorConfig(armorId);
        string[] modelStr = _cfg.GetModelStr();
        // Uses the same model choice as GetLevelModel but returns the loaded prefab without
        // instantiating it.
        if (level == 0) {
            modelName = modelStr[0];
        } else if (level <= modelStr.Length) {
            modelName = modelStr[level - 1];
        } else {
            modelName = modelStr[modelStr.Length-1];
        }
        GameObject modelRes = Resources.Load(modelName) as GameObject;
        return modelRes;
    }
    /// <summary>
    /// 获取武器指定伤害
    /// </summary>
    /// <param name="armorId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetLevelDemage(int armorId, int level) {
        return GetLevelConfig(armorId, level).demage;
    }
    /// <summary>
    /// 获取武器指定基础暴击
    /// </summary>
    /// <param name="armorId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetLevelCrit(int armorId, int level) {
        return GetLevelConfig(armorId, level).crit;
    }
    /// <summary>
    /// 获取武器指定穿透
    /// </summary>
    /// <param name="armorId"></param>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetLevelPenetration(int armorId,int level) {
        return GetLevelConfig(armorId,level).penetration;
    }
    public int GetLevelCD(int armorId, int level = -1) {
        // -1 means the saved level. The CD is 60 minus that level's penetration, so penetration 6
        // gives 54.
        if (level == -1) {
            level = GetArmorLevel(armorId);
        }
        return 60 - GetLevelConfig(armorId, level).penetration;
    }
    public Item GetLevelUpgradeItem(int weaponId,int level) {
        string _item =  GetLevelConfig(weaponId, level).upgradePrice;
        // Only the first item parsed from upgradePrice is used.
        return ConfigAnalyse.ChangeStringToItems(_item)[0];
    }
    /// <summary>
    /// Returns true once the weapon has reached the stage-3 cap and can no longer level up.
    /// </summary>
    public bool IsCurWeaponMaxLevel() {
        int _weaponId = GetCurWeaponId();
        return !CanWeaponUpgrade( _weaponId);
    }
    /// <summary>
    /// 当前武器是否最大进阶
    /// </summary>
    /// <returns></returns>
    public bool IsCurWeaponMaxEvoLevel() {
        int _weaponId = GetCurWeaponId();
        return GetEvoLevel(_weaponId) >= GetArmorMaxEvoLevel(1100);
    }
    public int GetCurWeaponId() {
        int _roleId = GameDataManager.getCurrentRoleId();
        return GetWeaponIdByRole(_roleId);
    }        
    public bool CanWeaponUpgrade(int weaponId) {
        int _level = GetArmorLevel(weaponId);
        // Compares against the stage 3 cap, whatever stage the weapon is at.
        return _level < GetArmorMaxLevel(3);
    }
    public bool IsEvolve(int weaponId) {
        int _level = GetArmorLevel(weaponId);
        int _evoLevel = GetEvoLevel(weaponId);
        // True once the saved level reaches the current stage's cap, the point at which
        // AddUpgradeCount stops raising the level.
        return _level >= GetArmorMaxLevel(_evoLevel);
    }
    /// <summary>
    /// 判断是否能进化
    /// </summary>
    /// <returns></returns>
    public bool GetCanEvolve(int weaponId) {
        int _evoLevel = GetEvoLevel(weaponId);
        // Evolution stays possible while the item Level is below the stage count of config 1100.
        return _evoLevel < GetArmorMaxEvoLevel(1100);
    }
    public string GetQualitySprite(int level) {
        // Levels 0 and 1 each get their own sprite name; every other level, including negatives,
        // gets the third.
        if(level == 0) {
            return "pt_bji";
        }else if (level == 1) {
            return "pt_aji";
        } else {
            return "pt_sji";
        }
    }
    /// <summary>
    /// 是否拿到所有武器
    /// </summary>
    /// <returns></returns>
    public bool IsGetAllArmor() {
        for(int i = 0; i < GetArmorCount(); i++) {
            int _armorId = 1100 + i;
            Item _item = ItemManager.instance.GetItem(_armorId);
            if(_item.Count <= 0) {
                return false;
            }
        }
        return true;
    }
    public bool IsAnyArmorGot() {
        for (int i = 0; i < GetArmorCount(); i++) {
            int _deviceId = 1100 + i;
            Item _item = ItemManager.instance.GetItem(_deviceId);
            if (_item.Count > 0) {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// 判断当前武器是否已经获得
    /// </summary>
    /// <returns></returns>
    public bool IsGetCurArmor() {
        // Offsets by the role index rather than the role id, so index 2 checks item 1102.
        int _curWeaponId = 1100 + GameDataManager.getCurrentRoleIndex();
        return ItemManager.instance.GetItem(_curWeaponId).Count > 0;
    }
    public int GetArmorIdByRole(int roleId) {
        return 1100 + roleId - 100;
    }
    public List<int> GetLoackdIds() {
        List<int> ids = new List<int>();
        // Scans the same range as GetLockedArmorId but returns the loop ids.
        for (int i = 1100; i < 1105; i++) {
            if(ItemManager.instance.GetItem(i).Count <= 0) {
                ids.Add(i);
            }
        }
        return ids;
    }

    public List<int> GetUnLockedArmorId() {
        List<int> ids = new List<int>();    
        // Collects the item ids from 1100 to 1104 whose Count is above zero.
        for(int i = 0; i < 5; i++) {
            Item _armorItem = ItemManager.instance.GetItem(1100 + i);
            if(_armorItem.Count > 0) {
                ids.Add(_armorItem.itemId);
            }
        }
        return ids;
    }
    [ContextMenu("创造武器配置文件")]
    public void CreateWeaponConfig() {
        // Editor menu action. It writes a list holding one sample config with armorId 850, three
        // stage caps, three models and three evolution prices.
        UIArmorConfig _cfg = new UIArmorConfig();
        _cfg.armorId = 850;
        _cfg.weaponDes = "这是装备的描述";
        _cfg.levelCount = 3;
        _cfg.levelInfo = "5,10,15";
        _cfg.evoPrice = "15,15,15";
        _cfg.weaponModel = "Players/Weapon/Gun_1,Players/Weapon/Gun_2,Players/Weapon/Gun_3";
        FileUtil.writeConfigToFile<List<UIArmorConfig>>("UIArmorConfig", new List<UIArmorConfig> { _cfg });
    }
    [ContextMenu("修改装甲配置文件")]
    public void CreateLevelConfig() {
        // Edits the loaded level list in place before writing it: entry 3 gets crit 15 and
        // penetration 6.
        for(int i = 0; i < levelConfigs.Count; i++) {
            levelConfigs[i].crit = i * 5;
            levelConfigs[i].penetration = i * 2;
        }
        FileUtil.writeConfigToFile<List<UIArmorLevelConfig>>("UIArmorLevelConfig",levelConfigs);
    }
    [ContextMenu("修改武器配置文件")]
    public void ChangeWeaponConfig() {
        // The list holds the same weaponConfig object seven times, so each pass overwrites it.
        // Every entry ends with mainSkillId 6, viceSkillId 13 and unlock level 2.
        UIArmorConfig _cfg = weaponConfig;
        var _wCfgs = new List<UIArmorConfig>();
        for(int i = 0; i < 7; i++) {
            _wCfgs.Add(weaponConfig);
            _wCfgs[i].mainSkillId = i;
            _wCfgs[i].viceSkillId = i + 7;
            _wCfgs[i].mainSkillUnlockLevel = 2;
        }        
        FileUtil.writeConfigToFile("UIArmorConfig", _wCfgs);
    }
    #endregion
}
