/*
 * Holds a static list of cards loaded from a config and draws cards from it at random. Initilize
 * loads the config only when the list is empty. LoadCfg parses each entry, which clones its item,
 * then replaces the list. LoadCfg is also given to the loader as an update callback, so a reloaded
 * config with this name fills the list again. One overload picks a single card by cumulative rate;
 * the other picks a set of distinct cards that skips given ids. CreateDefaultCfg writes three
 * blank entries to the config file.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardManager
{
    const string CFG_NAME = "cardCfg";

    /// <summary>
    /// Shared by every static member. LoadCfg clears and refills it only when the loaded config has
    /// entries, so an empty config keeps the cards already loaded.
    /// </summary>
    static List<CardItem> items = new List<CardItem>();

    public static void Initilize()
    {
        // Later calls do nothing once cards are loaded; reloading then happens only through the
        // update callback.
        if (items == null || items.Count == 0)
        {
            LoadCfg();
        }
    }

    static void LoadCfg()
    {
        List<CardItem> cfg = new List<CardItem>();

        FileUtil.loadConfig<List<CardItem>>(CFG_NAME, ref cfg, OnCfgUpgradeResult, isupDir: false);

        if (cfg.Count > 0)
        {
            int temp = cfg.Count;

            items.Clear();

            for (int i = 0; i < temp; i++)
            {
                CardItem c = cfg[i];
                c.Parse();
                items.Add(c);
            }
        }
    }

    /// <summary>
    /// 随机一个卡片
    /// </summary>
    /// <returns></returns>
    public static CardItem GetRandomCard()
    {
        int maxNum = items.Count;
        CardItem item;
        // Weighted pick: rates are added in list order until the total reaches a roll between 0
        // and 100. With rates 30, 50 and 20, a roll of 65 passes 30, stops at 80 and returns the
        // second card. An empty list, or rates that add up to less than the roll, returns null.
        float rate = UnityEngine.Random.Range(0f, 100f);
        float tempNum = 0;

        for (int i = 0; i < maxNum; i++)
        {
            item = items[i];

            tempNum += item.rate;

            if (tempNum >= rate)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 随机一定数目的卡片(是否重复使用外面判断)
    /// </summary>
    /// <param name="nums"></param>
    /// <returns></returns>
    public static List<CardItem> GetRandomCard(int nums, List<int> exceptIds)
    {
        List<CardItem> recordList = new List<CardItem>();
        List<CardItem> tempList = new List<CardItem>();

        tempList.AddRange(items);

        int max = tempList.Count;

        // Each pass picks a random remaining card; an excluded or already chosen card is removed
        // from the working copy. The loop ends when nums cards are chosen or the copy is empty, so
        // fewer than nums can come back. exceptIds is read directly and must not be null.
        while (recordList.Count < nums && tempList.Count > 0)
        {
            CardItem item = tempList[Random.Range(0, tempList.Count)];

            if (exceptIds.Contains(item.id) || recordList.Contains(item))
            {
                tempList.Remove(item);
            }
            else
            {
                recordList.Add(item);
            }
        }

        return recordList;

    }



    static void OnCfgUpgradeResult(string cfgName)
    {
        // Ignores update notices for any other config name.
        if (cfgName == CFG_NAME)
        {
            LoadCfg();
        }
    }

    public static void CreateDefaultCfg()
    {
        List<CardItem> cfgList = new List<CardItem>();
        cfgList.Add(new CardItem());
        cfgList.Add(new CardItem());
        cfgList.Add(new CardItem());
        FileUtil.writeConfigToFile(CFG_NAME, cfgList, false);
    }
}

public class CardItem
{
    public int id = 0;

    //物品id
    public int itemId = 0;
    //物品数量
    public int count = 0;

    public Item item = null;

    //概率
    public float rate = 0;

    public void Parse()
    {
        // Builds item from itemId and count; LoadCfg runs this for each entry before storing it.
        item = ItemManager.instance.CloneItem(itemId, count);
    }
}
