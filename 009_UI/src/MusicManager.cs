/*
 * Declares types shared by UI and gameplay code: a callback delegate, many enums of page, gift,
 * ad, prop, gesture and mode codes, an interface for texture download receivers, and UIInterface,
 * through which UI code queries the running game (coins, distance, score, load progress) and
 * drives it (props, skills, weapons, pets, pause and resume). Several enums give one value more
 * than one name, so those names compare equal and cannot be told apart once stored as a number.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Callback signature carrying a single int id; any void method taking one int can be assigned.
/// </summary>
public delegate void ChangePageCallBack(int id);

/// <summary>
/// Gift pages use 1 to 4 and buy or upgrade pages use 11 to 17, with no name for 13, so casting
/// another int to PageType gives an unnamed value.
/// </summary>
public enum PageType
{
    none = 0,

    人物礼包 = 1,
    机甲礼包 = 2,
    武器礼包 = 3,
    小额礼包 = 4,

    购买人物 = 11,
    升级人物 = 12,

    购买机甲 = 14,
    升级机甲 = 15,

    购买武器 = 16,
    升级武器 = 17,
}

public enum OpenUIFrom
{
    UISelectRole = 1,
    UIFight = 2,
    GameRun = 3,
    GameLevels = 4,
}

public enum UIBossActionType
{
    outEye = 1,
    stayIn = 2,
    move = 3,
    destroy = 4
}

/// <summary>
/// Values are None 0, Shoot 1, Skill 2 and Enengy 3; SifPoint equals Shoot, and OneBlink and
/// ClickTutorial both equal Skill, so ToString on 2 may return any of those three names.
/// </summary>
public enum UITutorialType
{
    None,
    Shoot,
    Skill,
    Enengy,
    //关卡事件的射击引导用的名字: 点屏射击 / 按钮闪烁 / 点击目标
    SifPoint = Shoot,
    OneBlink = Skill,
    ClickTutorial = Skill,
}

/// <summary>
/// Contract for a texture download receiver: an activity check and a completion callback that
/// receives the url together with the resulting Texture2D.
/// </summary>
public interface IDownTexture
{
    bool IsActive();

    void TextureComplete(string url, Texture2D data);
}

/// <summary>
/// Game-side operations called from the UI; implementers answer queries and carry out commands on
/// the running game.
/// </summary>
public interface UIInterface
{
    int getPlayerItemDropAdd();

    bool getIsRowing();

    void setXiaobaiDistance(int distance);

    string getStartTime();

    bool isTutorial();

    void addPet();

    int getDistance();

    bool isDoubleCoin();

    bool isPowerUpShark();

    bool isPowerUpDophin();

    int getPowerUpItemNum();

    int getRideSharkPropNum();

    int getRideDolphinPropNum();

    Dictionary<int, Item> costItem();

    /// <summary>
    /// Read-write properties, so the implementer must keep this state between calls.
    /// </summary>
    Item acquiredToyCard { get; set; }
    int acquiredToyCardDistance { get; set; }
    int disCheck { get; set; }
    bool isPre1000 { get; set; }

    void OnRide();

    void overCg();

    string getObstacleName();

    /// <summary>
    /// 获取玩家跑动时间
    /// </summary>
    /// <returns></returns>
    string getPlayerRunTime();

    int getPlayerScore();

    void createRoadAndRole(bool bl);

    void Resurrection();

    float getLoadAssetPercent();

    void ResetLoadPercent();

    bool isAssetLoading();

    void PlayHumanAnima(GameObject player);

    void playHumanHello(GameObject player);

    int getSingleRoundCoin();

    int getPlayerSingleRoundCurrencyWithoutEncode();

    void addCoin(int num);

    void setDoubleCoin(bool bl);

    /// <summary>
    /// 战斗界面专用 暂停游戏
    /// </summary>
    /// <returns></returns>
    bool PauseGame();

    void ReverseGameState();

    void SaveGameStateAndPause();

    /// <summary>
    /// 游戏是否在运行状态
    /// </summary>
    /// <returns></returns>
    bool IsGameRunState();

    void ResumeGame();

    /// <summary>
    /// 道具是否可用
    /// </summary>
    /// <param name="type"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    bool IsCanUseProp(PropType type, ref float duration);


    /// <summary>
    /// Like IsCanUseProp, duration is passed by ref so the implementation can write a duration back
    /// to the caller alongside the bool result.
    /// </summary>
    bool UseProp(PropType type, ref float duration);


    /// <summary>
    /// Skill id and level go in, and the duration comes back through the ref parameter in the same
    /// way as UseProp.
    /// </summary>
    bool UseSkill(int skillId, int skillLevel, ref float duration);

    /// <summary>
    /// 宠物技能是否可用
    /// </summary>
    /// <param name="count"></param>
    /// <param name="interval"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    bool IsCanUsePetSkill(int count, float interval, float duration);

    /// <summary>
    /// 使用宠物技能
    /// </summary>
    /// <param name="count"></param>
    /// <param name="interval"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    bool UsePetSkill(int count, float interval, float duration);

    /// <summary>
    /// 武器技能是否可用
    /// </summary>
    /// <returns></returns>
    bool IsCanUseWeaponSkill();

    /// <summary>
    /// 使用武器技能
    /// </summary>
    /// <returns></returns>
    bool UseWeaponSkill();

    /// <summary>
    /// 人物技能是否可用
    /// </summary>
    /// <returns></returns>
    bool IsCanUsePlayerSkill();

    /// <summary>
    /// 使用人物技能
    /// </summary>
    /// <returns></returns>
    bool UsePlayerSkill();

    void PlayChoiceAnima(int petId);

    void PlayRoleChoiceAnima(int aniId);

    void PlayNeedPetAni();

    int getSkillItemId(int skillId);

    float GetSkillCDTime(int petid, int evoLevel);

    void PlayRoleFailAnim();

    void CallWeapon();

    void UseSuperShield();

    void UseMissile(Vector3 screenPosition);

    void UseSuperBomp();

    void UpGradeWeapon(int level);

    void UseFrozenBomb();

    void CallMechNPC(int index);

    void CallGuoBaoNPC(int index);

    void UseMechSkill(int mechIndex);

    void UseRoleSkill(int damage);

    void HandleSwipe(int _swiperDir);

    void DoubleDamageHurt();

    void CloseDoubleDamageHurt();

    void DoLevelComplete();

    void PreViewMechWeapon(int type, int mechIndex);

    void ShowDefenseObjHintArrow(bool isShow);

    int GetDefenseObjCurPlayerIndex();

    void ChangeShootBulletTyoe(int bulletType);

    void TakeWeapon();

    void PutDownWeapon();

    void ReloadPet();

    bool IsShootMode();

    void HideBossHealth();
}

/// <summary>
/// 音乐播放器
/// </summary>
public enum MusicType
{
    StartGame = 0,

    ScrollLeft = 1,

    ScrollRight = 2,

    Hurt = 3,

    GiftBag = 4,

    Resurrect = 5,

    Die = 6,

    Upgrade = 7,

    UpgradeMax = 8,

    EnterRainbow = 9
}


/// <summary>
/// NPC and Happy are aliases of 活动, so all three names share the value 3 and a stored 3 cannot tell
/// which was meant.
/// </summary>
public enum GameModel
{
    NormalType = 1,
    LevelModel = 2,
    活动 =3,
    NPC = 活动, Happy = 活动
}


/// <summary>
/// ad 位 置
/// </summary>
public enum LTAdPos
{
    //选人界面
    选人界面 = 1,
    //战斗准备界面
    战斗准备界面 = 2
}

public enum PickPropType
{
    Magnet = 0,
    Flyer = 1,
    Shield = 2,
    PetItem = 3,
    SkillItem = 4
}

/// <summary>
/// 巨人BOSS is an alias of Boss1, so both are 0; Boss2 and Boss3 take 1 and 2 by order.
/// </summary>
public enum BossType
{
    Boss1,
    Boss2,
    Boss3,
    巨人BOSS = Boss1
}

/// <summary>
/// Implicit values: 加速攻击 and its alias NORMAL are 0, and 小球攻击 and its alias BALL are 1.
/// </summary>
public enum AttackBossType
{
    加速攻击,
    小球攻击,
    NORMAL = 加速攻击, BALL = 小球攻击
}

public enum ActivityStatus
{
    开启 = 0,
    未开启 = 1,
    已过期 = 2,
}

public enum ActivityType
{
    争霸赛 = 0,
    玩具赛 = 1,
    话费赛 = 2,
}

/// <summary>
/// Left through None take 0 to 6 by order, Jump and FireBall continue at 7 and 8, and swipeLeft is
/// an alias of Left at 0; inserting a member before Jump would shift these numbers.
/// </summary>
public enum Gesture
{
    Left,
    Right,
    Up,
    Down,
    Click,
    ShowTip,
    None,
    //跑酷引导不单独提示的动作 (跳跃, 火球)
    Jump,
    FireBall,
    //关卡事件配置用的名字
    swipeLeft = Left,
}

public enum TipMoveState
{
    None,
    Appear,
    Show,
    Disappera
}

/// <summary>
/// 预览类型
/// </summary>
public enum PreviewType
{
    预览武器,
    预览宠物,
    预览神光棒,
}

public enum UILuckType
{
    BuyRole = 1,
    BuyEquip = 2,
    BuyEquipGif = 3,
    UpgradeWeapon = 4,
    BuyVip = 5
}

public enum DealReason
{
    QuickUpgrade = 1,
    OnKeyEvolution = 2
}

public enum WeaponPos
{
    无武器 = 0,
    左手 = 1,
    右手 = 2,
    双手 = 3,
}

/// <summary>
/// 道具类型，用于计费策略
/// </summary>
public enum PropType
{
    /// <summary>
    /// Codes are not contiguous (3, 4, 20, 21, 1300, 1301, 3020), so a PropType cast from an
    /// arbitrary int may match no name.
    /// </summary>
    Magnet = 20, //吸铁石道具
    Shield = 3,
    StartRideShark = 21,
    DoubleCoin = 4,


    /// <summary>
    /// superShield shares the value 3 with Shield, so comparisons treat them as one value and a
    /// switch cannot list both as separate cases.
    /// </summary>
    superShield = 3, //炸弹大无敌
    missile = 1300,
    superBomb = 1301,
    FrozenBomb = 3020,

    //关卡里技能管理用的名字 (SkillManager.UseProp); Frank 是坐骑
    MAGNET = Magnet,
    /// <summary>
    /// SHIELD, MAGNET, RIDE_DRIVER and Frank equal Shield, Magnet and StartRideShark, so Enum.Parse
    /// on either spelling yields the same number.
    /// </summary>
    SHIELD = Shield,
    RIDE_DRIVER = StartRideShark,
    Frank = StartRideShark,
}

/// <summary>
/// 推送礼包类型
/// </summary>
public enum PushGiftType
{
    /// <summary>
    /// FreeDiamondGift jumps to 51, leaving 8 to 50 without a name.
    /// </summary>
    None = 0,

    RoleGift = 1,

    NewbieGift = 2,

    ExclusiveGift = 3,

    RobotGift = 4,

    PetGift = 5,

    超惠礼包 = 6,

    联通包月礼包 = 7,

    FreeDiamondGift = 51,
}

public enum ChallengeRewardType
{
    预览,
    获得主奖励,
    获得额外奖励
}

/// <summary>
/// Codes run from -1 down to -11 in declaration order.
/// </summary>
public enum IosVideoType
{
    死亡复活 = -1,
    商店 = -2,
    CD礼包 = -3,
    计费不足 = -4,
    每日钻石礼包 = -5,
    选人界面大转盘界面 = -6,
    选人界面点亮奥特曼界面 = -7,
    扎纳迪姆之翼礼包 = -8,
    机甲礼包 = -9,
    双倍攻击礼包 = -10,
    选人界面 = -11,
}

public enum IosThirdADType
{
    home键 = 0,
    主界面 = 1,
    暂停界面 = 2,
    选人界面 = 3,
    结算界面 = 4,
    宠物界面 = 5,
    备战界面 = 6,
    死亡复活 = 7,
    神光棒界面 = 8,
    武器界面 = 9
}

public enum RandomMissionType
{
    None = 0,
    Xiaobai = 1,
    TresureBox = 2,
    CoinBag = 3,
    PropItem = 4,
    PlayerRank = 5
}

public enum PayReceiveType
{
    待购买,
    待领取,
    已领取

}

public enum LTADButtonType
{
    按钮跳转 = 0, //内部跳转
    按钮打开界面跳转 = 1, //打开界面
}

public enum ResoveItemType
{
    role = 1,
    pet = 2
}

/// <summary>
/// PauseFail takes 2 implicitly, one past PauseSuccess; in EnterLockRoleRrom below, normal likewise
/// takes 2.
/// </summary>
public enum EnterPauseType
{
    PauseSuccess = 1, //暂停界面
    PauseFail,  //战斗界面
};

public enum EnterLockRoleRrom
{
    level = 1,// 关卡模式
    normal,   //正常跑
}
