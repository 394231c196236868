/*
 * Grants rewards listed in a saved JSON object whose keys are reward types and whose values are
 * counts. The string lives in PlayerPrefs under MissionOrderInfo. Awake writes the Inspector
 * string there, MissionOrders overwrites it with new data, and InitMissionOrders reads it (the
 * Inspector string in the editor), parses it with MiniJSON, then applies items, upgrades or gift
 * flags through ItemManager, GiftsPushManager and DataController.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;
using UnityEngine.UI;

public class MissionOrderLogic : MonoBehaviour
{
    public static MissionOrderLogic instance;

    /// <summary>
    /// Rebuilt for each entry and filled only by the upgrade cases.
    /// </summary>
    List<int> m_ItemIdList = new List<int>();

    int m_Count = 0;

    public string m_MissonOrderStr;

    void Awake()
    {
        instance = this;
        // Runs when the object wakes, so on each start the saved data is replaced by the Inspector
        // string before any InitMissionOrders call on this object.
        MissionOrdersData = m_MissonOrderStr;
    }

    /// <summary>
    /// 调用游戏的分发奖励逻辑
    /// </summary>
    /// <param name="data"></param>
    void MissionOrders(string data)
    {
        Debug.LogError("MissionOrdersData==" + data);
        MissionOrdersData = data;
    }

    /// <summary>
    /// 读取本地保存的任务奖励 rewardType
    /// </summary>
    string MissionOrdersData
    {
        get {
            return PlayerPrefs.GetString("MissionOrderInfo");
        }
        set {
            PlayerPrefs.SetString("MissionOrderInfo", value);
            // Save writes to disk immediately instead of waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }


    /// <summary>
    /// 玩家"独立"成长基金的 首次登录 分发奖励功能
    /// </summary>
    public void InitMissionOrders()
    {
        string str = MissionOrdersData;
        // The editor reads the Inspector string directly and bypasses the saved value.
        if (Application.isEditor) str = m_MissonOrderStr;
        Debug.LogError("InitMissionOrders data==" + str);
        if (string.IsNullOrEmpty(str))
            return;
        // A string that is not a JSON object yields null and grants nothing.
        Dictionary<string, object> dic = Json.Deserialize(str) as Dictionary<string, object>;
        if (dic == null)
            return;

        foreach (string key in dic.Keys)
        {

            // MiniJSON returns whole numbers as long, so both 3 and "3" parse. A fractional value
            // such as 2.5 fails the parse below, and the entry is skipped.
            string value = dic[key].ToString();

            int _rewardType = 0;
            int _rewardNum = 0;
            // Non-numeric keys are skipped; for example, {"4":3} passes with type 4 and count 3.
            if (!int.TryParse(key, out _rewardType))
            {
                continue;
            }

            if (!int.TryParse(value, out _rewardNum))
            {
                continue;
            }

            m_ItemIdList = new List<int>();
            // Types without a case, as well as 15 and 99, grant nothing.
            switch (_rewardType)
            {
                case 1://RewardType.Coin  
                    // Scaled by the count: type 1 with count 2 adds 20000 of item 2.
                    ItemManager.instance.AddItem(2, 10000 * _rewardNum);
                    break;
                case 2://RewardType.CoinByTime
                    ItemManager.instance.AddItem(2, 50000 * _rewardNum);
                    break;
                case 3://RewardType.DiamondOne
                    ItemManager.instance.AddItem(1, 20 * _rewardNum);
                    break;
                case 4://RewardType.DiamondTwo
                    ItemManager.instance.AddItem(1, 70 * _rewardNum);
                    break;
                case 5://RewardType.DiamondThree
                    ItemManager.instance.AddItem(1, 180 * _rewardNum);
                    break;
                case 6://RewardType.DiamondFour
                    ItemManager.instance.AddItem(1, 600 * _rewardNum);
                    break;
                case 7://RewardType.EvoScrollFirst
                    // Fixed reward; the count is ignored here and in the other single-item cases.
                    ItemManager.instance.AddItem(104, 1);
                    break;
                case 8://RewardType.BombGiftFirst
                    GiftsPushManager.instance.SetGiftBuyed(PushGiftType.RoleGift);
                    // After the gift is marked bought, items 101 through 106 are each given once,
                    // only if not already owned.
                    for (int i = 0; i < 6; i++)
                    {
                        int id = 101 + i;
                        if (ItemManager.instance.GetItem(id).Count > 0)// 已拥有则不再发放
                            continue;
                        ItemManager.instance.AddItem(id, 1);
                    }
                    break;
                case 9://RewardType.GodPeopleOpen
                    ItemManager.instance.AddItem(34, 1);
                    break;
                case 10://RewardType.PetMengBiGiftFirst
                    GiftsPushManager.instance.SetGiftBuyed(PushGiftType.PetGift);
                    for (int i = 0; i < 6; i++)
                    {
                        // Same pattern for items 31 through 36.
                        int id = 31 + i;
                        if (ItemManager.instance.GetItem(id).Count > 0)// 已拥有则不再发放
                            continue;
                        ItemManager.instance.AddItem(id, 1);
                    }
                    break;
                case 11://RewardType.LiangCheOpen
                    ItemManager.instance.AddItem(803, 1);// Type.MecBike
                    break;
                case 12://RewardType.FinishStroyGot
                    GiftsPushManager.instance.SetGiftBuyed(PushGiftType.NewbieGift);
                    LTUIInterface.instance.UINewPlayerGifFirst = true;
                    // The newbie button is refreshed only if the main UI exists. Item 306 is given
                    // only when missing, while the diamond and coin grants below happen every
                    // time.
                    if (MainUI.instance!=null)
                    {
                        MainUI.instance.CheckNewbieBtn();
                    }
                    if (!(ItemManager.instance.GetItem(306).Count > 0))
                        ItemManager.instance.AddItem(306, 1);

                    ItemManager.instance.AddItem(ItemID.Diamond, 20);
                    ItemManager.instance.AddItem(ItemID.Coin, 3888);

                    break;
                case 13://RewardType.RoleLevelup20
                    // The count selects which ids DataController returns for this key, and each
                    // returned item is raised to the role max level.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("QUICKUPGRADE_ROLE", _rewardNum);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            ItemManager.instance.UpgradeItemTo(m_ItemIdList[i], LTUIInterface.instance.GetRoleMaxLevel());    // 参数是满等级的参数
                        }
                    }
                    break;
                case 14://RewardType.KeyEvoUpTo7
                    // Same as type 13 but with the OnKeyEvolution key, still using the role max
                    // level.
                    m_ItemIdList = DataController.instance.GetUpgradeItemId("OnKeyEvolution", _rewardNum);
                    if (m_ItemIdList != null && m_ItemIdList.Count > 0)
                    {
                        m_Count = m_ItemIdList.Count;
                        for (int i = 0; i < m_Count; i++)
                        {
                            ItemManager.instance.UpgradeItemTo(m_ItemIdList[i], LTUIInterface.instance.GetRoleMaxLevel());    // 参数是满等级的参数
                        }
                    }
                    break;
                case 15://废弃
                    break;
                case 16://RewardType.HasFinihsAllGuide
                    ItemManager.instance.AddItem(1021, 1);// 武装垃圾车
                    ItemManager.instance.AddItem(ItemID.Coin, 500);
                    break;
                case 17://RewardType.BuyOneKey
                    GiftsPushManager.instance.SetGiftBuyed(PushGiftType.RobotGift);// 机甲礼包
                    ItemManager.instance.AddItem(1050, 1);// 选择机甲
                    // Item 1050 above is always added; these four are added only if not already
                    // owned.
                    int[] needItems = new int[] { 104, 31, 854, 304 };
                    for (int t = 0; t < 4; t++)
                    {
                        int needItem = needItems[t];
                        if (ItemManager.instance.GetItem(needItem).Count > 0)// 已拥有则不再发放
                            continue;
                        ItemManager.instance.AddItem(needItem, 1);
                    }
                    break;
                case 18:
                    ItemManager.instance.AddItem(500, 1);// 开启乌尔塞斯 - 斯托普
                    break;

                case 99:   //作废行
                    break;
            }
        }
    }
}
