/*
 * Holds one VIP tier as read from config and parses its raw strings into cached reward items,
 * display lines and buff values. analyzeData must run before any getter is used, because the
 * parsed fields are not serialized and are null until then. Tiers compare by level, so a list of
 * them can be sorted into level order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class VipLevelMessage : IComparable
{
  public int level;
  public string name;
  public int price;
  public int time;
  public string Daily_Props_Str;
  public string Act_Attributes_Str;
  public string Show_Attributes_Str;
  public string IconName;
  public string vipNameSpriteName;
  public string adPriceSpriteName;
  public int rewardPackageModelId;
  public int dailyResurrectCount;

  [NonSerialized]
  List<Item> _Vip_Props;
  [NonSerialized]
  List<string> _Vip_Show_Attrs;
  [NonSerialized]
  string _Coin_Add;
  [NonSerialized]
  string _Score_Add;
  [NonSerialized]
  string _Prop_Time_Add;

  /// <summary>
  /// 升级VipLevel时直接主动调用，解析Vip属性和显示属性
  /// </summary>
  public void analyzeData ()
  {
    InitData ();
    _Vip_Props = VipHelp.changeStringToItems (Daily_Props_Str);
    _Vip_Show_Attrs = VipHelp.changeStringToStringsByStar (Show_Attributes_Str);
    // Act_Attributes_Str holds "buff_value" pairs split by commas, e.g. "0_10,2_5" sets the coin
    // value to "10" and the prop-time value to "5"; numbers that match no VipBuff value are
    // ignored, and a repeated number keeps its last value.
    string[] _array = Act_Attributes_Str.Split (',');
    foreach (var _str in _array) {
      var _args = _str.Split ('_');
      var _number = int.Parse (_args [0]);
      var _modify = _args [1];
      if (_number == (int)VipBuff.Coin_Add) {
        _Coin_Add = _modify;
      } else if (_number == (int)VipBuff.Classic_Model_Score_Add) {
        _Score_Add = _modify;
      } else if (_number == (int)VipBuff.Prop_Time_Add) {
        _Prop_Time_Add = _modify;
      }
    }
  }

  /// <summary>
  /// 调用成员函数生成信息
  /// </summary>
  /// <returns>The message.</returns>
  public string showMessage ()
  {
    return "VIP等级为：" + level + "级\t名称是：" + name + "\t价格：" + price + "\t" + Daily_Props_Str + "\t" + Act_Attributes_Str;
  }

  void InitData ()
  {
    _Vip_Props = new List<Item> ();
    _Vip_Show_Attrs = new List<string> ();
  }

  public List<Item> getVipProps ()
  {
    return _Vip_Props;
  }

  public List<string> getVipShowAttrs ()
  {
    return _Vip_Show_Attrs;
  }

  public string getCoinAdd ()
  {
    return _Coin_Add;
  }

  public string getScoreAdd ()
  {
    return _Score_Add;
  }

  public string getPropTimeAdd ()
  {
    return _Prop_Time_Add;
  }
  #region IComparable implementation

  /// <summary>
  /// Objects that are not VipLevelMessage, including null, throw; tiers with equal levels compare
  /// as 0.
  /// </summary>
  public int CompareTo (object obj)
  {
    VipLevelMessage _other = obj as VipLevelMessage;
    if (_other == null) {
      throw new ArgumentException ("Object is not a VipLevelMessage");
    }
    return this.level.CompareTo (_other.level);
  }

  #endregion

}

/// <summary>
/// Vip buff.
/// </summary>
public enum VipBuff
{
  /// <summary>
  /// Matched against the numeric prefix of each pair in Act_Attributes_Str, so the declaration
  /// order fixes these values as 0, 1 and 2.
  /// </summary>
  Coin_Add,
  Classic_Model_Score_Add,
  Prop_Time_Add,
}
