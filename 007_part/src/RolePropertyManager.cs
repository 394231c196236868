/*
 * Keeps the loaded role property and fight value configs, answers lookups by role id, and spends
 * items to upgrade a role's properties. Lookups scan the lists in order and return the first
 * match. An upgrade either pays at once through ItemManager or starts a purchase through
 * PaymentManager, whose callback replays the same upgrade from stored fields. An editor context
 * menu entry generates a default role property config and writes it to file.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RolePropertyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; other code reaches the manager through
    /// it.
    /// </summary>
    public static RolePropertyManager instance;

    //人物属性配置文件
    public List<RolePropertyConfig> roleProConfigs = new List<RolePropertyConfig>();
    private List<FightValueConfig> fightValueConfigs = new List<FightValueConfig>();

    //临时数据
    int buyRoleId;
    int buyPropertyId;
    /// <summary>
    /// Arguments of the last UpgradeProperty call, kept so OnLackOfCurrency can replay it; a newer
    /// call overwrites them.
    /// </summary>
    PayPos buyProperPayPos;

    void Awake()
    {
        instance = this;
    }
    public void Initialize()
    {
        //初始化玩家数值
        FileUtil.loadConfig("RolePropertysConfig", ref roleProConfigs, OnCfgUpdateResult, false);
        FileUtil.loadConfig("FightValueConfig", ref fightValueConfigs, OnCfgUpdateResult, false);
        // After loading, each fight value config gets InitData before lookups use it.
        foreach(FightValueConfig item in fightValueConfigs)
            item.InitData();
    }

    /// <summary>
    /// Load callback: when either of the two configs reports an update, both are reloaded through
    /// Initialize and InitData runs again.
    /// </summary>
    private void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "RolePropertysConfig" || cfgName == "FightValueConfig")
        {
            Initialize();
        }
    }
    //获得玩家某属性配置配置
    public FightValueConfig GetFightValueConfig(int roleId)
    {
        foreach (FightValueConfig item in fightValueConfigs)
        {
            if (item.RoleId == roleId)
                return item;
        }
        // No match gives null, without logging.
        return null;
    }
    //获得角色属性
    public RolePropertyConfig GetRoleProperty(int roleId)
    {
        for (int i = 0; i < roleProConfigs.Count; i++)
        {
            if (roleProConfigs[i].roleId == roleId)
            {
                return roleProConfigs[i];
            }
        }
        // A missing role is logged and null is returned.
        Debug.LogError("can not find property " + roleId);
        return null;
    }
    //增加经验
    public void AddExerperience(int exNum)
    {
        // This and the next two methods always work on role id 100.
        GetRoleProperty(100).AddExperence(exNum);
    }
    //获得主角等级
    public int GetRoleLevel()
    {
        return GetRoleProperty(100).GetRoleLevel();
    }

    public int GetExperence()
    {
        return GetRoleProperty(100).Experience;
    }

    public bool IsRolePropertyMaxLevel(int roleId)
    {
        return GetRoleProperty(roleId).IsAllPropertyMaxLevel();
    }

    //升级属性
    public void UpgradeProperty(int roleId, int propertyId, PayPos pos)
    {
        buyRoleId = roleId;
        buyPropertyId = propertyId;
        buyProperPayPos = pos;
        RolePropertyConfig config = GetRoleProperty(roleId);
        RoleProperty property = config.GetRoleProperty(propertyId);
        // a property still locked at the role's level, or at its last level, is not upgraded
        if (config.GetRoleLevel() < property.unlockLevel || property.level >= config.MaxLvel)
        {
            return;
        }
        Item price = property.GetPriceItem();
        // UseItem reports whether the price could be paid; on success the price count is also
        // added as fight value and one upgrade is recorded for the property.
        if (ItemManager.instance.UseItem(price.itemId, price.Count))
        {
            config.AddFightValue(price.Count);
            config.AddUpgradeCount(1, propertyId);
        }
        else
        {
            // Not enough items: a purchase starts, and OnLackOfCurrency retries the upgrade only
            // if it succeeded, checking the lock and the level cap again.
            PaymentManager.instance.StartBuyItem(-1, price.itemId, price.Count, OnLackOfCurrency);
        }
    }

    public void OnLackOfCurrency(bool result, int cid, int num)
    {
        if (result)
        {
            UpgradeProperty(buyRoleId, buyPropertyId, buyProperPayPos);
        }
    }

    public List<int> GetUnmaxProperty(int roleId)
    {
        return GetRoleProperty(roleId).GetUnMaxProperty();
    }
 
    public GameObject GetRolePropertyPrefab(Transform parentPos = null)
    {

        GameObject obj = Resources.Load("UI/RolePropertyPrefab") as GameObject;

        GameObject result = UnityEngine.Object.Instantiate(obj) as GameObject;
        // With a parent, the local transform is reset so the instance sits at the parent's origin
        // at unit scale.
        if (parentPos != null)
        {
            result.transform.parent = parentPos;
            result.transform.localScale = Vector3.one;
            result.transform.localPosition = Vector3.zero;
            result.transform.localRotation = Quaternion.identity;
        }
        return result;
    }

    /// <summary>
    /// 创建配置文件
    /// </summary>
    [ContextMenu("创建人物属性配置文件")]
    public void CreateRolePropertyConfig()
    {
        List<RolePropertyConfig> configs = new List<RolePropertyConfig>();

        // Builds six roles, ids 100 to 105, with 30 levels each; level index 10 gives level 11,
        // attackValue 110, price strings "2_1100" and upgradeCount 2.
        for (int i = 0; i < 6; i++)
        {
            RolePropertyConfig rpConfig = new RolePropertyConfig();
            rpConfig.roleId = 100 + i;
            List<LevelPropertyConfig> levelConfigs = new List<LevelPropertyConfig>();
            for (int level = 0; level < 30; level++)
            {
                LevelPropertyConfig lpConfig = new LevelPropertyConfig();
                lpConfig.level = level + 1;
                lpConfig.attackValue = level + 100;
                lpConfig.attackPrice = 2 + "_" + ((level + 1) * 100);
                lpConfig.coinAddition = level * 0.005F + 0.1F;
                lpConfig.coinAdditionPrice = 2 + "_" + ((level + 1) * 100);
                lpConfig.critDemage = level * 0.01F + 2F;
                lpConfig.critDemagePrice = 2 + "_" + ((level + 1) * 100);
                lpConfig.critRate = level * 0.005F + 0.07F;
                lpConfig.critRatePrice = 2 + "_" + ((level + 1) * 100);
                lpConfig.experence = level * 100 + 1000;
                lpConfig.propDuration = level * 0.002F + 0.08F;
                lpConfig.propDurationPrice = 2 + "_" + ((level + 1) * 100);
                lpConfig.upgradeCount = 1 + level / 10;
                levelConfigs.Add(lpConfig);
            }
            rpConfig.pConfigs = levelConfigs;
            // Every role gets the same unlock levels.
            PropertyUnlockLevel unLevel = new PropertyUnlockLevel();
            unLevel.attackUnlockLevel = 0;
            unLevel.coinAdditionUnlockLevel = 10;
            unLevel.critDemageUnlockLevel = 5;
            unLevel.critRateUnlockLevel = 5;
            unLevel.propDuratuonUnlockLevel = 20;

            rpConfig.unLevel = unLevel;
            configs.Add(rpConfig);
        }
        // Saves the generated list under the same name that Initialize loads.
        FileUtil.writeConfigToFile("RolePropertysConfig", configs, false);
    }
   
}
/// <summary>
/// role property ID define.
/// </summary>
public enum RolePropertyId
{
    /// <summary>
    /// Values run from 0 to 4 in declaration order.
    /// </summary>
    attack = 0,
    critRate,
    critDemage,
    propDuration,
    coinAdition
}
