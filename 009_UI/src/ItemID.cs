/// <summary>
/// 物品ID: the ids of the items the code names. One item may be spelt several ways across the
/// code; those names share one value.
/// </summary>
public enum ItemID
{
    Diamond = 1,
    DIAMOND = Diamond,
    ITEM_DIAMOND = Diamond,

    Coin = 2,
    COIN = Coin,
    ITEM_COIN = Coin,
    CoinID = Coin,
    Gold = Coin,
    GOLD = Coin,
    金币 = Coin,
    Item2 = Coin,
    // VIP is bought with crystals priced in coins
    CRYSTAL = Coin,
    MagicCrystal = Coin,

    Physcial = 3,
    GAMETICKET = 4,

    VIP = 5,
    Vip = VIP,

    // the robot mount (召唤机器人坐骑): the newbie gift's mount is this one
    Road = 6,
    MountW1 = Road,
    Robot = 7,
    shield = 8,
    AddonRobotGift = 9,
    BUY_UnlockLevel = 10,
    PUSH_COUNT = 11,
    MALL_UNLOCK_ROLES = 12,
    // the first login's lucky ticket is the lottery's ticket (LotteryPanel's price 68)
    First_LuckyTiket = 1801,
    FIRST_PAY_COUNT = 14,
    VIP_LV = 15,

    RoleStartId = 100,

    // pets are the items from 31 (PetItemID.Pet1, PetChooseUI, PetModelManager)
    PetStartId = 31,
    Pet1 = PetStartId,
    pet_01 = PetStartId,

    Item1100 = 1100,
}
