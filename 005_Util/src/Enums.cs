/*
 * Enums for the level system: level goal types, level-list display modes, difficulty, results of
 * trying to enter a level, and push-message kinds. Some enums give alias names that share a value
 * with an earlier member.
 */
using System;

public enum LevelType
{
    KillEnemy = 1,//击杀
    Protect,//保卫
    KillSpecialEnemy,//击杀带有指定属性的敌人，属性在敌人配置中指定
    KillBoss,//击杀BOSS
    HoldTime,//生存
    GetPickUp,//收集
    ChallengLv,//进阶等级
    /// <summary>
    /// Each alias equals an earlier member, so Coin == GetPickUp (6), Kill == KillEnemy (1) and
    /// Challenge == ChallengLv (7).
    /// </summary>
    Coin = GetPickUp, Kill = KillEnemy, Challenge = ChallengLv,
}

[Serializable]
public enum UIModeType
{//模式 等级
    NormalShow = 1,//显示  不能选
    /// <summary>
    /// The values are not in declaration order: TimeLimit is 3 and TimeAdd is 2.
    /// </summary>
    TimeLimit = 3,//显示  能选 限时
    TimeAdd = 2, //显示 能选 时间无限
}


[Serializable]
public enum ModeDegree
{
    Easy = 0,
    Normal = 1,
    Hard = 2
}

[Serializable]
public enum EnterGameResult
{
    Success = 0,
    Last_Level_Not_Complete = 1,
    Lock_Physical = 2,
    Lock_Star = 3,
    /// <summary>
    /// These aliases compare equal to the members they name, so Locked == Last_Level_Not_Complete.
    /// </summary>
    OK = Success, Locked = Last_Level_Not_Complete, EnergyNoEnough = Lock_Physical, NotEnoughStar = Lock_Star,

}

public enum PushMessageType
{
    none=0,
    buyRole=1,
    upgradeRole=2,
    buyEquipment=3,
    upgradeEquipment=4,
    upgradeWeapon=5,
    buyWeapon=6,
    /// <summary>
    /// vipUpgrade is 102, well apart from the purchase and upgrade values 1 to 8.
    /// </summary>
    vipUpgrade=102,
    buyPet=7,
    upgradePet=8,
    NOType = none, Role = buyRole, UpRole = upgradeRole, Device = buyEquipment, UpDevice = upgradeEquipment,
    Equip = upgradeWeapon, EquipNew = buyWeapon, Pet = buyPet, PetEquip = upgradePet, VIP = vipUpgrade, PUSH_TYPE_VIP = vipUpgrade,
}
