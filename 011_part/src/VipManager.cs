/*
 * Tracks the player's VIP state on top of the item system: holding the VIP item decides the level,
 * and tiers come from a config file parsed into VipLevelMessage objects sorted by level and
 * indexed as level minus one. Initialize must run first, loading the saved start date before the
 * config so that the expiry check in LoadConfig sees it. Purchases go through PaymentManager,
 * whose success callback calls levelUp to grant the item, stamp today's date and unlock the tier's
 * model. Daily rewards and free resurrections are tracked through PlayerUtils keys, some built
 * from a date's ticks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VipManager : MonoBehaviour
{
  private const string VIP_MESSAGE_FILE_NAME = "VipLevelMessage";

  private const string CREATE_VIP_TIME = "Create_Vip_Time";
  private const string VIP_MESSAGE_PREFIX = "VIP_Prefix";

  /// <summary>
  /// Day the VIP was last bought; getVipRemainTime counts the days elapsed since this date.
  /// </summary>
  DateTime create_vip;
  List<VipLevelMessage> vipLevelMessages;

  string[] levelNames;

  public void SetVipInf (VipInterface inf)
  {
    vipInf = inf;
  }

  VipInterface vipInf;

  #region 获得UI展示的数据

  /// <summary>
  /// 通过id获得名字
  /// </summary>
  /// <returns>The VI n a me by level.</returns>
  public string getVIPNameByLevel (int level)
  {
    // Levels are 1-based: level 1 reads the first tier after sorting, and 0 or a level above the
    // tier count throws.
    return vipLevelMessages [level - 1].name;
  }

  /// <summary>
  /// 等级数据数量
  /// </summary>
  /// <returns>The VI p level number.</returns>
  public int getVIPLevelNumber ()
  {
    return vipLevelMessages.Count;
  }

  /// <summary>
  /// Vip面板数据
  /// </summary>
  /// <returns>The VI p show message.</returns>
  /// <param name="level">Level.</param>
  public VIPPanelShowMessage getVIPShowMessage (int level)
  {
    // A non-VIP level of 0 is shown as tier 1, so this still returns tier data for a player
    // without VIP.
    if (level == 0) {
      level++;
    }
    return new VIPPanelShowMessage (vipLevelMessages [level - 1]);
  }

  public string getLevelIconName (int levelID)
  {
    return vipLevelMessages [levelID - 1].IconName;
  }

  /// <summary>
  /// A value of -1 means the current level is used; level 0 gives no resurrections.
  /// </summary>
  public int GetVipRessurectCount (int level = -1)
  {
    if (level == -1) {
      level = getVipLevel ();
    }

    if (level == 0) {
      return 0;
    }

    return vipLevelMessages [level - 1].dailyResurrectCount;
  }

  public int TodayFreeResurrectCount {
    get { return PlayerUtils.GetInt ("UITodayFreeResurrectCount", 0); }
    set { PlayerUtils.Save ("UITodayFreeResurrectCount", value); }
  }

  public DateTime LastFreeResurrectTime {
    get {
      var key = "UILastFreeResurrectTime";
      // With nothing stored, the default is MinValue ticks, so the date falls in year 1 and never
      // blocks a resurrection.
      var v = PlayerUtils.GetString (key, DateTime.MinValue.Ticks.ToString ());
      return new DateTime (long.Parse (v));
    }
    set { PlayerUtils.Save ("UILastFreeResurrectTime", value.Ticks.ToString ()); }
  }

  public bool CanVipResurrectToday ()
  {
    var level = getVipLevel ();
    var now = DateTime.Now;
    var lastTime = LastFreeResurrectTime;
    if (level <= 0) {
      return false;
    }
    // Blocks only when today's count has reached the tier limit and the last free resurrection is
    // on or after today's day of year and year; e.g. with limit 2 and count 2, a last use today
    // returns false, while the same count from yesterday returns true.
    if (TodayFreeResurrectCount >= GetVipRessurectCount () && lastTime.DayOfYear >= now.DayOfYear && lastTime.Year >= now.Year) {
      return false;
    }
    return true;
  }

  /// <summary>
  /// Buff项目的数值（金币加成）的显示
  /// </summary>
  public string getBuffCoinAdd ()
  {
    // Each buff getter returns "0" for non-VIPs and otherwise the tier's string, which is null
    // when the tier config had no such buff.
    if (getVipLevel () <= 0)
      return "0";
    return vipLevelMessages [getVipLevel () - 1].getCoinAdd ();
  }

  public string getBuffScoreAdd ()
  {
    if (getVipLevel () <= 0)
      return "0";
    return vipLevelMessages [getVipLevel () - 1].getScoreAdd ();
  }

  public string getBuffPropTimeAdd ()
  {
    if (getVipLevel () <= 0)
      return "0";
    return vipLevelMessages [getVipLevel () - 1].getPropTimeAdd ();
  }

  #endregion

  public int GetVipUpgradePrice ()
  {
    // Non-VIPs get tier 1's price, while a VIP gets the price of their current tier.
    return vipLevelMessages [getVipLevel () > 0 ? getVipLevel () - 1 : 0].price;
  }

  /// <summary>
  /// Adds one VIP item if none is held, then upgrades it, records today as the start date, marks
  /// today's daily reward as unclaimed, unlocks the tier model and saves the date; it returns true
  /// in every case.
  /// </summary>
  public bool levelUp ()
  {
    var vipItem = ItemManager.instance.GetItem (ItemID.VIP);
    if (vipItem.Count <= 0) {
      ItemManager.instance.AddItem (vipItem.itemId, 1);
    }
    ItemManager.instance.UpgradeItem (ItemID.VIP, 1);

    create_vip = VipHelp.getToday ();

    PlayerUtils.Save (VIP_MESSAGE_PREFIX + create_vip.Ticks.ToString (), 0);

    UnlockRole ();

    Save ();
    return true;
  }

  void ShowGetVipMessage ()
  {
    string name = getVIPNameByLevel (getVipLevel ());
		UIManager.instance.showAlertTip("恭喜你成为VIP");
  }

  public void OnUpgradeVip ()
  {
    PaymentManager.instance.StartBuyItem (-1, 803, VipManager.instance.getVipLevel () + 1, OnBuyVipResult);
  }

  public void OnBuyVipResult (bool result, int param1, int param2)
  {
    if (result) {
      levelUp ();
    }
  }

  public void UnlockRole ()
  {
    int vipLevel = getVipLevel ();
    VIPPanelShowMessage _panelMessage = getVIPShowMessage (vipLevel);
    int modelId = _panelMessage.modelId;
    // The model is granted only when not already owned, and its level is raised to 1 only if it is
    // still 0 or less after adding.
    if (ItemManager.instance.GetItem (modelId).Count <= 0) {
      ItemManager.instance.AddItem (modelId, 1);
      if (ItemManager.instance.GetItem (modelId).Level <= 0) {
        ItemManager.instance.UpgradeItemTo (modelId, 1);
      }
    }
  }

  /// <summary>
  /// 获得VIP的剩余时间 如果vip等级为0 则返回0
  /// </summary>
  /// <returns>The vip remain time.</returns>
  public int getVipRemainTime ()
  {
    if (getVipLevel () > 0) {
      DateTime today = VipHelp.getToday ();
      // Counts whole days since purchase, e.g. a tier time of 30 bought 10 days ago gives 20; once
      // past the end it clamps to 0.
      int spaceDayCount = (int)(today - create_vip).TotalDays;
      int remainDay = vipLevelMessages [getVipLevel () - 1].time - spaceDayCount;
      return remainDay >= 0 ? remainDay : 0;
    } else {
      return 0;
    }
  }

  /// <summary>
  /// 获得VipLevel
  /// </summary>
  /// <returns>The vip level.</returns>
  public int getVipLevel ()
  {
    // The level is 1 whenever any VIP item is held, whatever that item's level; with none, the
    // item's level is reset to 0 and saved on every call.
    var _vip = ItemManager.instance.GetItem (ItemID.VIP);
    if (_vip.Count > 0) {
      return 1;
    } else {
      _vip.Level = 0;
      _vip.Save ();
      return 0;
    }
  }

  /// <summary>
  /// 检测vip时间是否超时
  /// </summary>
  void modifyVipLevel ()
  {
    int vipLevel = getVipLevel ();
    // Removes one VIP item only for a VIP whose tier has a positive time and no days left, so
    // tiers with a time of 0 or less never expire here.
    if (vipLevel <= 0 || vipLevelMessages [vipLevel - 1].time <= 0 || getVipRemainTime () > 0) {
      return;
    } else {
      ItemManager.instance.UseItem (ItemID.VIP, 1);
    }
  }

  public bool hasNextLevel ()
  {
    // Returns false only when the level equals the tier count.
    if (getVipLevel () == vipLevelMessages.Count) {
      return false;
    } else {
      return true;
    }
  }

  public int GetRemainLevel ()
  {
    return vipLevelMessages.Count - getVipLevel ();
  }

  #region 本地化存储

  /// <summary>
  /// 保存Vip开通时间
  /// </summary>
  void Save ()
  {
    PlayerUtils.Save (CREATE_VIP_TIME, create_vip.Ticks.ToString ());
  }

  /// <summary>
  /// 获得Vip开通时间
  /// </summary>
  void Load ()
  {
    // Without a saved value, the start date defaults to 1 January 2014.
    create_vip = new DateTime (long.Parse (PlayerUtils.GetString (CREATE_VIP_TIME, new DateTime (2014, 1, 1).Ticks.ToString ())));
  }

  #endregion

  public bool isTodayCanGetDailyReward ()
  {
    // Today's key holds 0 until getDailyReward writes 1, so a missing key also counts as
    // claimable.
    return PlayerUtils.GetInt (VIP_MESSAGE_PREFIX + VipHelp.getToday ().Ticks.ToString (), 0) == 0 ? true : false;
  }

  public List<Item> getDailyReward ()
  {
    // Needs level 1 or more; at level 0 the index is -1 and the call throws.
    List<Item> items = vipLevelMessages [getVipLevel () - 1].getVipProps ();
    foreach (var _item in items) {
      ItemManager.instance.AddItem (_item.itemId, _item.Count);
    }
    PlayerUtils.Save (VIP_MESSAGE_PREFIX + VipHelp.getToday ().Ticks.ToString (), 1);

    Save ();
    return items;
  }

  #region 外部可调用函数 对外接口

  public void Initialize ()
  {
    vipLevelMessages = new List<VipLevelMessage> ();
    levelNames = new string[3];
    // Load must come before LoadConfig, because the expiry check that LoadConfig runs reads the
    // start date.
    Load ();
    LoadConfig ();
  }

  public void LoadConfig ()
  {
    var configList = new List<VipLevelMessage> ();
    // OnCfgUpdate calls back into this method when the file changes; each load replaces the tiers.
    var result = FileUtil.loadConfig<List<VipLevelMessage>> (VIP_MESSAGE_FILE_NAME, ref configList, OnCfgUpdate, false);
    vipLevelMessages.Clear ();
    foreach (VipLevelMessage _message in configList) {
      _message.analyzeData ();
      vipLevelMessages.Add (_message);
    }
    // Sorting by level keeps the level-minus-one indexing used throughout this class.
    vipLevelMessages.Sort ();

    // Every config load, including reloads from OnCfgUpdate, rechecks expiry and can remove the
    // VIP item.
    modifyVipLevel ();
  }

  void OnCfgUpdate (string cfgName)
  {
    if (cfgName == VIP_MESSAGE_FILE_NAME) {
      LoadConfig ();
    }
  }

  [ContextMenu("创建vip配置文件")]
  public void CreateVipConfig ()
  {
    var _messages = vipLevelMessages;
    for (int i = 0; i < _messages.Count; i++) {
      // Overwrites each tier's model id with 101 plus its position in the list before writing the
      // list back to the config file.
      _messages [i].rewardPackageModelId = 101 + i;
    }
    FileUtil.writeConfigToFile (VIP_MESSAGE_FILE_NAME, _messages, false);
  }

  public void PlayUISelect (GameObject player)
  {
    this.vipInf.PlayUISelect (player);
  }

  public GameObject GetModelById (int id)
  {
    // Ids below 850 come from the VipInterface and the rest from EquipManagerV2; SetVipInf must
    // have been called first for the interface path.
    if (id < 850) {
      return this.vipInf.GetModelById (id);
    } else {
      return EquipManagerV2.instance.GetEquipModel (id, null);
    }
  }

  public void OnVIPLevelUp ()
  {
    vipInf.OnVIPLevelUp ();
  }

  #endregion

  void Awake ()
  {
    // The most recent Awake sets the static instance, and the object is kept across scene loads.
    _instance = this;
    DontDestroyOnLoad (this.gameObject);
  }

  VipManager ()
  {
  }

  static VipManager _instance;

  public static VipManager instance {
    get {
      return _instance;
    }
  }

  
}

/// <summary>
/// Registered through SetVipInf; VipManager forwards UI selection, model lookup for ids below 850,
/// and level-up notifications to it.
/// </summary>
public interface VipInterface
{
  void PlayUISelect (GameObject player);

  GameObject GetModelById (int id);

  void OnVIPLevelUp ();
}
