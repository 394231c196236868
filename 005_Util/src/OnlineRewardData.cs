/*
 * Parses an online reward definition into groups of item entries and turns a chosen group into
 * cloned items. anaylseData must run before getRewards, or the group list is still null.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class OnlineRewardData
{
    public int index;
    public int time;
    public int priceID;
    public string rewards;

    [System.NonSerialized]
    List<List<string>> onlineRewards;

    List<List<Item>> onlineItemReward;

    public void anaylseData()
    {
        onlineRewards = new List<List<string>>();
        // Groups are separated by '#' and entries by ','. For example, "1_5,2_10#3_1" yields two
        // groups: ["1_5","2_10"] and ["3_1"].
        string[] sequence = rewards.Split('#');
        for (int i=0;i<sequence.Length;i++)
        {
            string onceRewards = sequence[i];
            //从每一次奖励中拿到每一个奖励
            List<string> line = new List<string>();
            string[] oneSequence = onceRewards.Split(',');
            for (int j = 0; j < oneSequence.Length; j++)
            {
                string onItem = oneSequence[j];
                line.Add(onItem);
            }

            onlineRewards.Add(line);
        }
    }

    /// <summary>
    /// Each entry is "id_count", so "1_5" clones item 1 with count 5. An index beyond the group
    /// count throws, and so do empty or malformed entries.
    /// </summary>
    public List<Item> getRewards(int index = 0)
    {
        List<string> tempSequence = onlineRewards[index];
        List<Item> tempItems = new List<Item>();
        foreach (string itemInfo in tempSequence)
        {
            string[] oneInfo = itemInfo.Split('_');
            int itemIndex = int.Parse(oneInfo[0]);
            int itemCount = int.Parse(oneInfo[1]);
            Item item = ItemManager.instance.CloneItem(itemIndex, itemCount);
            tempItems.Add(item);
        }
        return tempItems;
    }
}
