/*
 * Static helpers that split VIP config strings into items or string lists and give today's date at
 * midnight; VipLevelMessage parses its config fields with them and VipManager builds its daily
 * storage keys from the date.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 与Vip相关的帮助类
/// 包含
/// 1、时间的处理
/// 2、Vip级别和Vip显示数值赋值的处理
/// </summary>
public class VipHelp
{
  /// <summary>
  /// Pairs are joined by commas, and each pair's two numbers become CloneItem's two arguments, e.g.
  /// "12_3,15_1" yields two items; an empty string fails in int.Parse.
  /// </summary>
  public static List<Item> changeStringToItems (string str)
  {
    List<Item> items = new List<Item> ();
    string[] itemStrArray = str.Split (',');
    foreach (string itemStr in itemStrArray) {
      string[] array = itemStr.Split ('_');
      Item item = ItemManager.instance.CloneItem (int.Parse (array [0]), int.Parse (array [1]));
			items.Add (item);
    }
    return items;
  }
  public static List<string> changeStringToStrings (string str)
  {
    var list = new List<string> ();
    list.AddRange (str.Split ('#'));
    return list;
  }
  public static List<string> changeStringToStringsByStar (string str)
  {
    var list = new List<string> ();
    list.AddRange (str.Split ('*'));
    return list;
  }
	/// <summary>
	/// Drops the time of day so that dates compare by whole day and produce the same ticks for the
	/// same day's storage key.
	/// </summary>
	public static DateTime getToday() {
		var dt = DateTime.Now;
		return new DateTime(dt.Year,dt.Month,dt.Day);
	}

}
