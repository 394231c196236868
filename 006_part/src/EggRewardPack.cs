/*
 * Holds one egg reward pack. Parse turns the content string into cloned Items and appends them to
 * the items list. getItems then shuffles that same list in place with ten random swaps and returns
 * it. Parse must run before getItems. Each Parse call adds to the list rather than replacing it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class EggRewardPack
{
    public int id = 0;
    public int itemId = 0;
    public string content = "";//"物品气泡ID_数量_等级,物品气泡ID_数量_等级,等等等等..."
    public List<Item> items = new List<Item>();

    public List<Item> getItems()
    {
        int allCount = items.Count;
        for (int i = 0; i < 10; ++i)
        {
            int index1 = UnityEngine.Random.Range(0, allCount);
            int index2 = UnityEngine.Random.Range(0, allCount);
            Item swap = items[index1];
            Item temp = items[index2];
            items[index1] = temp;
            items[index2] = swap;
        }

        return items;
    }

    public void Parse()
    {
        String[] itemsConfigArr = content.Split(',');
        int itemCount = itemsConfigArr.Length;
        string itemConfigStr = "";
        int bubbleId = -1;
        for (int i = 0; i < itemCount; ++i)
        {
            itemConfigStr = itemsConfigArr[i];
            string[] itemConfigDatas = itemConfigStr.Split('_');
            // Entries whose first field is not a positive integer are skipped. For example,
            // "20_100_25" clones item 20 with count 100 and sets its level to 25.
            if (int.TryParse(itemConfigDatas[0], out bubbleId) && bubbleId > 0)//物品气泡
            {
                int count = 0;
                int.TryParse(itemConfigDatas[1], out count);
                Item item = ItemManager.instance.CloneItem(bubbleId,count);

                int level = 0;
                int.TryParse(itemConfigDatas[2], out level);
                item.Level = level;

                items.Add(item);
            }
        } 
    }
}
