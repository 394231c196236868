/*
 * Weapon data comes from the weapon table, read once when the lazily created singleton is built,
 * and each row gets an EquipAttribute keyed by its equip id. Every lookup goes through
 * GetEquipAttribute, which first turns an index, equip id or item id into that key. A role id maps
 * to its weapon's item id, and a weapon counts as locked while the player holds none of it. Imbue
 * levels are kept in the save per weapon. Buying one goes through PayPrice, whose callback then
 * stores the new level and dispatches EquipImbueUpEvent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 武器管理: the weapons. A weapon's model is the view Resources/Equip/id, made under the parent
/// given.
/// </summary>
public class EquipManagerV2
{
    private static EquipManagerV2 _instance;
    public static EquipManagerV2 instance
    {
        get
        {
            if (_instance == null)
                _instance = new EquipManagerV2();
            return _instance;
        }
    }

    public GameObject GetEquipModel(int equipId, Transform parent = null)
    {
        // With worldPositionStays false, the model keeps the prefab's local position, rotation and
        // scale under the parent.
        GameObject model = Object.Instantiate(Resources.Load<GameObject>("Equip/" + equipId), parent, false);
        model.name = equipId.ToString();
        return model;
    }

    // 武器表 (Resources/XML/EquipConfig.xml): weapon i is item EquipStartId + i, for role 100 + i
    private List<EquipConfig> configs = new List<EquipConfig>();
    private Dictionary<int, EquipAttribute> attributes = new Dictionary<int, EquipAttribute>();

    private EquipManagerV2()
    {
        FileUtil.loadConfig("EquipConfig", ref configs, null, false);
        // If two rows share an m_EquipId, the later row replaces the earlier one.
        foreach (EquipConfig cfg in configs)
            attributes[cfg.m_EquipId] = new EquipAttribute(cfg);
    }

    public int EquipStartId
    {
        get { return 850; }
    }

    public int GetEquipCount()
    {
        return configs.Count;
    }

    /// <summary>
    /// Takes an item id (850+), an equip id (750+, the item id − 100, as UnLockItemUI passes it)
    /// or an index from 0; 2, 752 and 852 are the same weapon.
    /// </summary>
    public EquipAttribute GetEquipAttribute(int equipId)
    {
        // Ids of 850 or more pass through unchanged. Any id that is still missing from the
        // dictionary makes the indexer at the return throw KeyNotFoundException.
        if (equipId >= EquipStartId - 100 && equipId < EquipStartId)
            equipId += 100;
        else if (equipId < EquipStartId)
            equipId += EquipStartId;
        return attributes[equipId];
    }

    public EquipConfig GetEquipConfig(int equipId)
    {
        return GetEquipAttribute(equipId).m_Config;
    }

    public Item GetEquipItem(int equipId)
    {
        return ItemManager.instance.GetItem(GetEquipAttribute(equipId).m_EquipId);
    }

    public int GetEquipidByRole(int roleId)
    {
        // For example, role 102 gives 850 + 102 − 100 = 852.
        return EquipStartId + roleId - 100;
    }

    public bool IsGetCurrentEquip()
    {
        return ItemManager.instance.GetItem(GetEquipidByRole(GameDataManager.getCurrentRoleId())).Count > 0;
    }

    public bool IsCurEquipEvolvable()
    {
        return IsEquipEvolvable(GetEquipidByRole(GameDataManager.getCurrentRoleId()));
    }

    public bool IsAllWeaponGot()
    {
        return GetLockedEquipId().Count == 0;
    }

    public List<int> GetLockedEquipId()
    {
        List<int> ids = new List<int>();
        // Item ids are assumed to run without gaps from EquipStartId. With 3 rows, only 850, 851
        // and 852 are checked.
        for (int i = 0; i < GetEquipCount(); i++)
        {
            if (ItemManager.instance.GetItem(EquipStartId + i).Count <= 0)
                ids.Add(EquipStartId + i);
        }
        return ids;
    }

    public bool IsEquipMaxLevel(int equipId)
    {
        return GetEquipAttribute(equipId).IsMaxLevel();
    }

    public bool IsEquipEvolvable(int equipId)
    {
        return GetEquipAttribute(equipId).IsEvolvable();
    }

    #region 附魔: the imbue level (0 up to the last ImbueDamages entry) adds buff damage, kept in the save
    public int GetImbueLevel(int equipId)
    {
        return PlayerUtils.GetInt("EquipImbueLevel" + equipId, 0);
    }

    public bool IsImbueMax(int equipId)
    {
        // The last index is the top level: with ImbueDamages "0,10,20", level 2 is max.
        return GetImbueLevel(equipId) >= ImbueDamages(equipId).Length - 1;
    }

    public int GetCurBuffDamage(int equipId)
    {
        return ImbueDamages(equipId)[GetImbueLevel(equipId)];
    }

    public int GetNextBuffDamage(int equipId)
    {
        int[] damages = ImbueDamages(equipId);
        // The index is clamped, so at the top level this returns the same damage as
        // GetCurBuffDamage.
        return damages[System.Math.Min(GetImbueLevel(equipId) + 1, damages.Length - 1)];
    }

    public int GetImbueUpPrice(int equipId)
    {
        return GetEquipConfig(equipId).ImbuePriceId;
    }

    public int GetOneKeyImbuePrice(int equipId)
    {
        return GetEquipConfig(equipId).OneKeyImbuePriceId;
    }

    public void BuyImbueLevel(int equipId)
    {
        // The lambda reads the current level only once payment completes, so the level is raised
        // by one from whatever is saved then.
        PayPrice(GetImbueUpPrice(equipId), () => SetImbueLevel(equipId, GetImbueLevel(equipId) + 1));
    }

    public void OneKeyImbue(int equipId)
    {
        // One-key goes straight to the last index of ImbueDamages, whatever the current level is.
        PayPrice(GetOneKeyImbuePrice(equipId), () => SetImbueLevel(equipId, ImbueDamages(equipId).Length - 1));
    }

    void SetImbueLevel(int equipId, int level)
    {
        PlayerUtils.Save("EquipImbueLevel" + equipId, level);
        GameEventDispatcher.dispatcherEvent(EquipImbueUpEvent.Name, new EquipImbueUpEvent(equipId));
    }

    int[] ImbueDamages(int equipId)
    {
        int[] damages = null;
        ConfigAnalyse.StrToIntArry(GetEquipConfig(equipId).ImbueDamages, ref damages);
        return damages;
    }
    #endregion

    /// <summary>
    /// Pays a price id from the player's currency; a shortfall or a money price goes to payment,
    /// and onPaid runs once it is paid.
    /// </summary>
    void PayPrice(int priceId, CallBack_Void onPaid)
    {
        PayPrice price = PayTools.GetPrice(priceId);
        // Because of the short-circuit, UseItem is never called for a money price, so no currency
        // is spent for it.
        if (price.payType != PayType.Money && ItemManager.instance.UseItem(price.itemId, (int)price.payNum))
        {
            onPaid();
            return;
        }
        PaymentManager.instance.StartBuyItem(-1, price.itemId, (int)price.payNum, (result, cid, num) =>
        {
            if (!result)
                return;
            // A money purchase is itself the payment. A bought currency still has to be spent, so
            // PayPrice runs again and UseItem now finds enough.
            if (price.payType == PayType.Money)
                onPaid();
            else
                PayPrice(priceId, onPaid);
        });
    }
}
