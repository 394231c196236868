/*
 * Reward popup that lists items with pooled entries and, when asked, grants them on confirm or
 * close. Show resets the fragment, reward and tip state before initPage fills the labels and
 * reward views. Hide deactivates every pooled entry and then the panel. Pet unlock items 1040 to
 * 1044 get special handling: they may turn into the pet or, if the pet is already owned, into
 * coins. OnConfirm passes true to the callback and OnClose passes false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;


public class BeastRewardPanel : IptvPanel
{
    private static BeastRewardPanel instance;

    public GameObject Container;
    public GameObject RewardPrefab;
    public Text TitleLab;
    public Text BtnNameLbl;

    /// <summary>
    /// Coins granted per surplus fragment; for example, 3 fragments give 6000 of ItemID.Item2.
    /// </summary>
    public int ExchangeCoinNum = 2000;

    //隱藏獎勵池，避免下一次加载钱购买之前的帧闪一下
    private List<BeastRewardItem> tempList = new List<BeastRewardItem>();

    private List<Item> rewards = new List<Item>();
    private bool addRewardFlag = true;

    private CallBack_Void_B callbackV_B;

    /// <summary>
    /// Messages gathered while granting, shown as one alert by OnConfirm.
    /// </summary>
    private List<string> tipsStrs = new List<string>();


    void Awake()
    {
        instance = this;
    }

    public static void Show(List<Item> _items,  bool addReward, string title, string btnName, BeastRewardItemBg rewardBg, CallBack_Void_B callback = null, int depth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.BeastRewardPanel, depth);
        instance.fragment = null;
        instance.rewards.Clear();
        instance.tipsStrs.Clear();
        instance.initPage(_items,  addReward, title, btnName, rewardBg, callback);
    }

    public static void Hide()
    {
        instance.hideAllRewards();
        UIManager.instance.HidePanel(PanelNames.BeastRewardPanel);
    }

    private void initPage(List<Item> _items, bool addReward, string title, string btnName, BeastRewardItemBg bg, CallBack_Void_B callback)
    {
        TitleLab.text = title;
        BtnNameLbl.text = btnName;
        rewards = _items;
        addRewardFlag = addReward;
        callbackV_B = callback;

        for (int i = 0; i < rewards.Count; i++)
        {
            CreateReward(rewards[i], bg);
        }
    }

    private void CreateReward(Item _item, BeastRewardItemBg bg)
    {
        // Reuses the first inactive pooled entry. Only when all entries are active is a new one
        // instantiated and added to the pool.
        foreach (var item in tempList)
        {
            if (!item.gameObject.activeSelf)
            {
                item.gameObject.SetActive(true);
                item.Show(_item, bg);
                return;
            }
        }

        GameObject instanceObj = UI_TransformExtension.AddChild(Container.transform, RewardPrefab);
        BeastRewardItem instanceItem = instanceObj.GetComponent<BeastRewardItem>();
        instanceItem.Show(_item, bg);
        tempList.Add(instanceItem);
    }

    // 额外系统物品兑换
    private void exchangeCoin()
    {
        // Converts the held fragment to coins. OnConfirm and OnClose call it again after
        // addRewards so the last held fragment is exchanged.
        if (fragment != null)
        {
            string tips = fragment.name + LanguageManager.GetString("已兑换为") + (ExchangeCoinNum * fragment.Count) + "金币";
            ItemManager.instance.AddItem(ItemID.Item2,ExchangeCoinNum * fragment.Count);
            tipsStrs.Add(tips);
        }
    }

    /// <summary>
    /// Fragment waiting to be exchanged; Show resets it to null for each new popup.
    /// </summary>
    private Item fragment;
    private void addRewards()
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            if (rewards[i].itemId >= 1040 && rewards[i].itemId <= 1044) // 宠物解锁特殊处理
            {
                // Maps the fragment id to its pet id: 1040 to 31, up to 1044 to 35.
                Item petItem = ItemManager.instance.GetItem(rewards[i].itemId - 1040 + 31);
                if (petItem.Count == 0)
                {
                    ItemManager.instance.AddItem(rewards[i].itemId, rewards[i].Count);
                    tipsStrs.Add("获得" + rewards[i].name + "×" + rewards[i].Count);

                    PetAttribute pa = PetManager.SharedPetManager().GetPetAttribute(petItem.itemId);
                    // When the owned fragments reach the pet's charge cost, that many are consumed
                    // and the pet itself is granted.
                    if (ItemManager.instance.GetItem(rewards[i].itemId).Count >= pa.GetChargeCostItem().Count )
                    {
                        ItemManager.instance.UseItem(rewards[i].itemId, pa.GetChargeCostItem().Count);
                        ItemManager.instance.AddItem(petItem.itemId, 1);
                        tipsStrs.Add("已兑换宠物" + petItem.name);
                    }
                }
                else
                {
                    // Pet already owned: any fragment held from earlier is cashed in first, then
                    // this reward becomes the held fragment.
                    exchangeCoin();
                    fragment = ItemManager.instance.CloneItem(rewards[i].itemId, rewards[i].Count); // 兑换碎片使用这种方法，不会触发统计
                }
            }
            else
            {
                ItemManager.instance.AddItem(rewards[i].itemId, rewards[i].Count);
                tipsStrs.Add("获得" + rewards[i].name + "×" + rewards[i].Count);
            }
        }
    }

    public void OnConfirm()
    {
        if (addRewardFlag)
        {
            addRewards();
            exchangeCoin();

            string tips = "";
            for (int i = 0; i < tipsStrs.Count; i++)
            {
                // Joins all tips with newline separators into one alert.
                tips += tipsStrs[i] + "\n";
            }

            UIManager.instance.showAlertTip(tips);
        }

        if (callbackV_B != null)
        {
            callbackV_B(true);
        }

        Hide();
    }

    public void OnClose()
    {
        // Closing still grants the rewards but shows no alert, and the callback gets false.
        if (addRewardFlag)
        {
            addRewards();
            exchangeCoin();
        }

        if (callbackV_B != null)
        {
            callbackV_B(false);
        }

        Hide();
    }

    private void hideAllRewards()
    {
        for (int i = 0; i < tempList.Count; i++)
            tempList[i].gameObject.SetActive(false);
    }
}
