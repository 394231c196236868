/// <summary>
/// 支付原因: why a purchase is made, as the pay-intent log records it.
/// </summary>
public enum PayReason
{
    NormalBuyItem = 0,
    PackItemBuy = 1,
    Daily,
    UpGradeItem,
    Upgrade_Weapon,
    mechinaEvole,
    UpEquip,
    EQUIP_UPGRADE_ONEKEY,
    ROLE_UPGRADE_ONEKEY,
    RolePropertyUpgradeOneKey,
    PetUpgrade,
    PetGifts,
    NEW_PLAYER_GIFT,
    OPEN_BUY_WEAPON,
    SHOP,
    Shop = SHOP,
    道具,
    龙穴,
}
