/*
 * Static helpers that parse comma, underscore and hash separated strings into items and ints. They
 * also give a random percentage check, the current time cut to whole seconds, and a weighted text
 * width. Parsing uses int.Parse, so an empty or non-numeric field throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ModelLevelUtil
{

    /// <summary>
    /// Each comma part "a_b" becomes an item cloned from its two ints, so "3_10,4_2" gives two
    /// items.
    /// </summary>
    public static List<Item> ChangeStringToItems(string str)
    {
        List<Item> itemList = new List<Item>();
        string[] itemStrs = str.Split(',');
        foreach (string itemStr in itemStrs)
        {
            string[] itemInform = itemStr.Split('_');
            Item item = ItemManager.instance.CloneItem(int.Parse(itemInform[0]), int.Parse(itemInform[1]));
            itemList.Add(item);
        }
        return itemList;
    }

    /// <summary>
    /// "#" splits groups, so "1_2#3_4,5_6" gives two lists holding one and two items.
    /// </summary>
    public static List<Item>[] ChangeStringToItemListArray(string str)
    {
        string[] strs = str.Split('#');
        List<Item>[] ret = new List<Item>[strs.Length];
        for (int i = 0; i < strs.Length; i++)
        {
            ret[i] = ChangeStringToItems(strs[i]);
        }
        return ret;
    }

    public static List<int> ChangeStringToIntList(string str)
    {
        string[] strs = str.Split(',');
        List<int> ret = new List<int>();
        foreach (string s in strs)
        {
            ret.Add(int.Parse(s));
        }
        return ret;
    }
    public static bool Probability(int i)
    {
        // True when a roll from 0 to 99 is below i, so i=30 passes 30 times in 100; i=0 never
        // passes and i of 100 always passes.
        return new System.Random().Next(0, 100) < i;
    }
    public static DateTime GetNowTime()
    {
        DateTime dt = DateTime.Now;
        // Rebuilding from the fields drops milliseconds.
        return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
    }
    /// <summary>
    /// Weights: letters 0.7, digits 0.5, others 1; the sum is scaled by size and truncated, so
    /// "ab1" at size 10 gives 19.
    /// </summary>
    public static int countStringLength(string s, int size)
    {
        float count = 0;
        for (int i = 0; i < s.Length; i++)
        {
            char c = s[i];
            if (isLetter(c)) // 英文字母这里为0.7
            {
                count += 0.7f;
            }
            else if (char.IsDigit(c)) // Digit:是数字 2个才只能拿一个汉字
            {
                count += 0.5f;
            }
            else
            {
                count++;
            }

        }
        return (int)(count * size);
    }
    private static bool isLetter(char c)
    {
        // Only ASCII A-Z and a-z count as letters.
        if ((c >= 65 && c <= 90) || (c >= 97 && c <= 122))
        {
            return true;
        }
        return false;
    }
}
