/// <summary>
/// 支付位置: the screen a purchase is made from, as the pay-intent log records it; a page id of
/// LogPageManager may stand for one.
/// </summary>
public enum PayPos
{
    shanchu = 0,
    SHOP = 1,
    G_WeaponPanel,
    MechinaPanel,
    PetUI,
    LOTTERY,
    NEXTLEVEL_KEY,
    VIP,
    WEAPON_GIFT,
    SUPER_PRIVILEGE_GIFT,
    PanelLittleGift,
    PackageBuy,
    IosVideoToGetRole,
    GuideIPTVRobot,
    BattleUseProp,
    GetArmorPanel = 56,
    礼包推送左,
    礼包推送右,
    弹出一键满级人物界面,
    人物大礼包,
    神光棒制作,
    预览物品,
}
