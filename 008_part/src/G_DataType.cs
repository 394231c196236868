/// <summary>
/// 游戏数据类型: the keys of GameDataManager's values. One value spelt several ways across the
/// code shares one number.
/// </summary>
public enum G_DataType
{
    CurrentRole = 1,
    CURROLE = CurrentRole,
    G_ROLD_ID = CurrentRole,
    RolePicked = CurrentRole,

    Coin = 2,
    金币 = Coin,

    KillCount = 3,
    KillMonsterNum = 4,
    怪获得交通券 = 5,
    BOSS = 6,
    killedBossNum = 7,
    COMPLETE_BOSS = 8,
    TodayCompleteNum = 9,
    ACTIVITY_VALUE = 10,
    SELECT_LEVEL_COIN = 11,
    SELECT_ITEM_SCORE = 12,
    UserGold = 13,

    GameModel = 20,
    ActivityType = 21,
    LastEnterLevel = 22,
    SCENE_TEST = 23,
    CurGameLevel = 24,
    CurGameChapter = 25,
    ChallengeLevelId = 26,
    LEVELNUM = 27,
    HIGHEST_LEVEL = 28,
    TutorialMissionEnable = 29,
    Guide_Write = 30,
    IS_SUPER_WALL = 31,
    CATCH_NPC = 32,
    PET_NPC_ID = 33,
    PET_NPC_SCORE = 34,
    KillMonsterEvent = 35,

    CHOICE_WEAPON_ID = 104,
    CHOICE_WING_ID = 105,
    CHOICE_PET_ID = 106,
}
