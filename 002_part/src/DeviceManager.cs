/*
 * Serves device lookups. Awake registers the singleton and loads the DeviceConfig list, and
 * callers then map role ids, item ids and list offsets onto device ids that start at 300.
 * Ownership and level come from ItemManager items whose id equals the device id, and the current
 * role comes from GameDataManager. Config lookups depend on loadData having filled configList and
 * run InitData on every entry.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
///    神光棒技能相关的数据
/// </summary>
public class DeviceManager : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake to the DeviceManager that woke most recently.
    /// </summary>
    public static DeviceManager instance;
    List<DeviceConfig> configList;

    public int DeviceStartId {
        get {
            return 300;
        }
    }
    public int DeviceMaxLevel {
        get {
            return 5;
        }
    }
    /// <summary>
    /// 总共的科技数量
    /// </summary>
    public int DeviceCount {
        get {
            return configList.Count;
        }
    }
    void Awake () {
        instance = this;
        loadData();
    }
    void loadData() {
        // loadConfig fills configList through ref and registers OnLoadDataEnd. Every pass reruns
        // InitData on each entry, so their price and CD arrays match the strings just loaded.
        FileUtil.loadConfig<List<DeviceConfig>>("DeviceConfig", ref configList, OnLoadDataEnd);
        foreach(DeviceConfig cfg in configList) {
            cfg.InitData();
        }
    }
    void OnLoadDataEnd(string cfgName) {
        // The callback reacts only to the DeviceConfig name, and it reloads the whole list.
        if(cfgName == "DeviceConfig") {
            loadData();
        }
    }
    /// <summary>
    /// 获取神光棒的Model
    /// </summary>
    /// <param name="deviceId"></param>
    /// <returns></returns>
    public GameObject GetDeviceModel(int deviceId, Transform parentPos) {
        // Ids become 1-based resource numbers: device 302 gives index 3, so the path ends in
        // sgb_Game_3.
        int deviceIndex = deviceId - DeviceStartId + 1;
        GameObject modelRes = Resources.Load("shenguangbang/model/sgb_Game_" + deviceIndex) as GameObject;
        GameObject modelNew = Instantiate(modelRes);
        // With a parent, the copy is moved to the parent's origin with unit scale and no rotation;
        // without one, it stays where Instantiate put it.
        if(parentPos != null) {
            modelNew.transform.parent = parentPos;
            modelNew.transform.localPosition = Vector3.zero;
            modelNew.transform.localScale = Vector3.one;
            modelNew.transform.localRotation = Quaternion.identity;
        }
        return modelNew;
    }
    public DeviceConfig GetDeviceConfig(int deviceId) {
        // Ids below 300 are treated as offsets, so 2 and 302 find the same entry; a miss returns
        // null.
        if(deviceId < DeviceStartId) {
            deviceId += DeviceStartId;
        }
        foreach(DeviceConfig cfg in configList) {
            if(cfg.m_DeviceId == deviceId)
                return cfg;
        }
        return null;
    }
    public int GetDeviceItemId(int deviceId) {
        // Uses the same offset rule as GetDeviceConfig: 0 becomes 300, and 305 stays 305.
        if(deviceId >= DeviceStartId) {
            return deviceId;
        }
        else {
            return deviceId + DeviceStartId;
        }
    }
    /// <summary>
    ///    某个神光棒的道具
    /// </summary>
    /// <param name="deviceId"></param>
    /// <returns></returns>
    public Item GetDeviceItem(int deviceId) {
        return ItemManager.instance.GetItem(GetDeviceItemId(deviceId));
    }
    public int GetCurrentDeviceId() {
        int roleId = GameDataManager.getCurrentRoleId();
        return GetDeviceIdByRole(roleId);
    }
    public int GetCurDeviceCD() {
        int roleId = GameDataManager.getCurrentRoleId();
        int deviceId = GetDeviceIdByRole(roleId);
        DeviceConfig cfg = GetDeviceConfig(deviceId);
        return cfg.GetCurLevelCD();
    }
    public int GetDeviceIdByRole(int roleId) {
        // Role ids start at 100, so role 102 maps to device 302.
        return DeviceStartId + roleId - 100;
    }

    public bool IsGetCurrentDevice() {
        int roleId = GameDataManager.getCurrentRoleId();
        int deviceId = GetDeviceIdByRole(roleId);
        // Uses the role-derived id directly; the device counts as owned when that item's Count is
        // above zero.
        Item deviceItem = ItemManager.instance.GetItem(deviceId);
        if(deviceItem.Count > 0) {
            return true;
        }
        return false;
    }
    public bool IsCurDeviceMaxLevel(int deviceId = -1) {
        // -1 stands for the current role's device. Ids under 300 return false without an item
        // lookup, unlike GetDeviceConfig, which offsets them.
        if(deviceId == -1) {
            int roleId = GameDataManager.getCurrentRoleId();
            deviceId = GetDeviceIdByRole(roleId);
        }
        if(deviceId < DeviceStartId) return false;
        Item deviceItem = ItemManager.instance.GetItem(deviceId);
        if(deviceItem.Level >= DeviceMaxLevel) return true;
        return false;
    }
    /// <summary>
    /// 某个神光棒是否最大级别
    /// </summary>
    /// <param name="deviceId"></param>
    /// <returns></returns>
    public bool IsDeviceMaxLevel(int deviceId) {
        // Takes a full item id with no offset handling; the device counts as maxed at a Level of 5
        // or more.
        Item deviceItem = ItemManager.instance.GetItem(deviceId);
        if(deviceItem.Level >= DeviceMaxLevel) return true;
        return false;
    }
    /// <summary>
    ///  是否已经收集满所有神光棒
    /// </summary>
    /// <returns></returns>
    public bool IsAllDeviceGot() {
        // Passes list offsets 0 to DeviceCount - 1, which GetDeviceItemId turns into ids 300
        // onward. An empty list makes this return true and makes IsAnyDeviceGot return false.
        for(int i = 0; i < DeviceCount; i++) {
            if(GetDeviceItem(i).Count == 0)
                return false;
        }
        return true;
    }
    public bool IsAnyDeviceGot() {
        for(int i = 0; i < DeviceCount; i++) {
            if(GetDeviceItem(i).Count > 0)
                return true;
        }
        return false;
    }
    /// <summary>
    /// 没有的神光棒Id
    /// </summary>
    /// <returns></returns>
    public List<int> GetLockedDeviceId() {
        List<int> ret = new List<int>();
        for(int i = 0; i < DeviceCount; i++) {
            // Builds ids as 300 + i directly and adds the item's own itemId for each unowned one.
            Item item = ItemManager.instance.GetItem(DeviceStartId + i);
            if(item.Count <= 0) {
                ret.Add(item.itemId);
            }
        }
        return ret;
    }

    [ContextMenu("创建神光棒配置表")]
    public void CreateDeviceConfigs() {
        List<DeviceConfig> configs = new List<DeviceConfig>();
        for (int i = 0; i < 7; i++) {
            DeviceConfig _cfg = new DeviceConfig();
            _cfg.m_Name = "名称" + (i + 1);
            _cfg.m_DeviceId = 300 + i;
            _cfg.QualityImg = "xuanren_s";
            _cfg.payConfigId = 45+i;
            _cfg.m_DeviceDescription = "神光棒描述信息";
            _cfg.OneKeyPriceID = 35;
            _cfg.SkillName = "神光棒技能";
            _cfg.SkillIcon = "技能图标";//技能图标
            _cfg.SkillDescription = "神光棒技能描述";//技能描述
            _cfg.LevelUpPrices = "31,32,33,34";//升级价格
            _cfg.LevelCDs = "60,45,30,20,15";
            configs.Add(_cfg);
        }
        FileUtil.writeConfigToFile<List<DeviceConfig>>("DeviceConfig", configs);
    }
}
