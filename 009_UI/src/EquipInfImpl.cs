/*
 * Implements the equipment module's interface by passing the request to show a special-user
 * purchase item straight on to PayTools.
 */
using UnityEngine;

public class EquipInfImpl:EquipInf{

    /// <summary>
    /// EquipmentSystem模块用的接口，函数的具体实现请在该类实现
    /// </summary>
    /// <param name="_reson"></param>

    #region IEquipableInf成员
    public void SetShowSpecialUserBuyItem(int _itemId, PayReason _reson)
    {
        PayTools.SetShowSpecialUserBuyItem(_itemId, _reson);
    }

    #endregion//IEquipableInf成员
}
