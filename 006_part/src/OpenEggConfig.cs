/*
 * Default egg-opening settings held as strings. Each price entry is two underscore-separated
 * numbers, and entries are separated by commas.
 */
using System;


[Serializable]
public class OpenEggConfig
{
    public string normalEggPrice ="20_2000,21_10";                                  //普通蛋开1个
    /// <summary>
    /// Each entry has three underscore-separated fields, the same shape EggRewardPack.Parse splits
    /// into id, count and level.
    /// </summary>
    public string normalEggItems = "20_100_25,101_1_25,102_1_25,103_1_25";          //普通蛋开蛋
    public string superEggPrice = "20_2000,21_10";                                  //高级蛋开1个
    public string superEggItems = "21_10_25,101_1_25,102_1_25,103_1_25";            //高级蛋开蛋
    public string evolveEggPrice = "20_2000,21_10";                                 //进化蛋开1个
    public string evolveEggItems = "21_10_25,101_1_25,102_1_25,103_1_25";            //进化蛋开蛋
}
