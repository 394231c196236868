using System;

/// <summary>
/// 计费点: one price of the price table. A price is in fragments, coins, diamonds or money;
/// priceInLess is how much currency to buy when the player has too little.
/// </summary>
[Serializable]
public class PayConfigItem
{
    public int id;
    public int priceInCoin;
    public int priceInDiamond;
    public float priceInMoney;
    public int priceInLess;
    public int priceInFragment;
    public int buyInFragmentId;
}
