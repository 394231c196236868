/*
 * Static helpers that parse config strings into item lists, int lists and arrays, plus small
 * utilities for random checks, second-precision timestamps and estimated text width. Item strings
 * use three separators: '#' between groups, ',' between entries and '_' between id and count. Each
 * parsed entry is turned into an item through ItemManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ConfigAnalyse{
    public static List<Item> ChangeStringToItems(string str)
    {
        List<Item> items= new List<Item>();
        // Each comma-separated entry must be an id and a count joined by an underscore, e.g.
        // "2_100,5_3" yields two items. An empty string or an entry without '_' makes int.Parse or
        // the index throw.
        string []itemsStr = str.Split(',');
        foreach (string itemStr in itemsStr)
        {
           string []itemData  = itemStr.Split('_');
           // Items come from ItemManager.CloneItem with the parsed id and count; they are not
           // constructed here.
           Item item = ItemManager.instance.CloneItem(int.Parse(itemData[0]),int.Parse(itemData[1]));       
           items.Add(item);
        }
        return items;
    }
    public static List<Item>[] ChangeStringToItemListArray(string str)
    {
        // Groups are separated by '#', so "1_1#2_2,3_3" gives an array of two lists, holding one
        // and two items.
        string[] items = str.Split('#');
        List<Item>[] itemsArray = new List<Item>[items.Length];
        for (int i = 0; i < items.Length; i++) 
            itemsArray[i] = ChangeStringToItems(items[i]);
        return itemsArray;
    }


    public static List<int> ChangeStringToIntList(string str)
    {
        // An empty or non-numeric entry, such as the one left by a trailing comma, makes int.Parse
        // throw.
        string[] items = str.Split(',');
        List<int> itemList= new List<int>();
        foreach (string item in items)
        {
            itemList.Add(int.Parse(item));
        }
        return itemList;
    }


    /// <summary>
    /// 概率f(i)，仅支持0~100
    /// </summary>
    /// <param name="i">输入概率i</param>
    /// <returns>返回bool值</returns>
    public static bool  Probability(int i)
    {

        // Next(0,100) returns 0..99, so i=0 never passes and i=100 always passes. A
        // new Random per call can repeat values when called in quick succession.
        return new System.Random().Next(0, 100) < i;

    }

    /// <summary>
    /// 获取现在时间，去掉毫秒、微秒
    /// </summary>
    /// <returns></returns>
    public static System.DateTime GetNowTime()
    {
        System.DateTime nowtime =System.DateTime.Now;
        // Rebuilding from the components drops the fraction of a second, so two calls within the
        // same second return equal values; the result's Kind is Unspecified rather than Local.
        return new System.DateTime(nowtime.Year,nowtime.Month,nowtime.Day,nowtime.Hour,nowtime.Minute,nowtime.Second);
    }

    //========= 游戏里道具名字长度处理 =========
    /// <summary>
    /// 计算英文字符的长度
    /// </summary>
    /// <param name="s">当前的字符串</param>
    /// <param name="size">字号的大小</param>
    /// <returns>等效字符的长度</returns>
    public static int countStringLength(string s, int size)
    {
        // These are weights per character relative to a full-width one: ASCII letters count 0.7,
        // digits 0.5 and anything else 1.
        float short_word = 0.7F;
        float long_word = 0.5F;

        float len = 0.0F;
        foreach (char c in s)
        {
            if (isLetter(c))
            {
                len += short_word;
            }
            else if (char.IsDigit(c))   // 数字
            {
                // char.IsDigit also accepts non-ASCII decimal digits such as full-width ones, so
                // they get the digit weight too.
                len += long_word;
            }
            else //其他按照汉字来计算
            {
                len++;
            }
        }
        // For "中12" at size 10, len = 1 + 0.5 + 0.5 = 2.0, giving 20. Fractional results are
        // truncated by the cast.
        return (int)(len * size);
    }

    /// <summary>
    /// 判断是否是英文字符
    /// </summary>
    /// <param name="c">当前的查询的字符</param>
    /// <returns>返回bool值判断是否是英文字符</returns>
    private static bool isLetter(char c)
    {
        // Only ASCII A–Z and a–z count as letters; accented or full-width Latin letters fall to
        // the full-width weight.
        if ((c >= 'A' && c <= 'Z')
         || (c >= 'a' && c <= 'z'))
            return true;
        else
            return false;
    }

    /// <summary>
    /// 解析这样 "1,2,3,4,5" 的字符串，转换为int型数组
    /// </summary>
    /// <param name="data"></param>
    /// <param name="res"></param>
    public static void StrToIntArry(string data,ref int[] res)
    {
        // A null input returns early and leaves res unchanged. An empty string instead splits to
        // one empty entry, and int.Parse throws on it.
        if (data == null)
            return;

        string[] strArry = data.Split(',');
        // res is replaced with a new array, so the caller's previous array is not filled in place.
        res = new int[strArry.Length];
        for (int i = 0; i < strArry.Length; i++)
        {
            res[i] = int.Parse(strArry[i]);
        }
    }

    /// <summary>
    /// 解析这样 "fjalsdf,fasdfasdfa,2dfasdf,4,5" 的字符串，转换为字符数组
    /// </summary>
    /// <param name="data"></param>
    /// <param name="res"></param>
    public static void StrToStringArry(string data,ref string[] res)
    {
        if (data == null)
            return;

        string[] strArry = data.Split(',');
        // Same split as StrToIntArry, but entries are kept as text, including empty ones from
        // consecutive commas.
        res = new string[strArry.Length];
        for (int i = 0; i < strArry.Length; i++)
        {
            res[i] = strArry[i];
        }
    }
    public string GetQualityName(int level)
    {
        if (level == 0)
        {
        }
        else if(level== 1)
        {
        }
        else if (level==2)
        {
        }
        return null;
    }
}
