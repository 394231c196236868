/// <summary>
/// EquipmentSystem模块用的接口: the billing SDK's equipment purchases tell the game which item a
/// special user is paying for, and why (EquipInfImpl forwards it to PayTools).
/// </summary>
public interface EquipInf
{
    void SetShowSpecialUserBuyItem(int _itemId, PayReason _reson);
}
