/*
 * Serializable settings for one pet food. Its food id is derived from the item id, so the default
 * item 71 gives 0.
 */
using System;


[Serializable]
public class PetFood
{
    public int m_FoodId { get { return m_ItemId - 71; } }
    // 经验值
    public int m_Exp = 100;
    // 低于开始消耗的费用
    public string m_priceLess = "10_12";
    // 超过开始消耗的费用
    public string m_priceMore = "50_13"; 
    //食物物体ID
    public int m_ItemId = 71;
}
