/*
 * Declares the shared vocabulary of a pet feature: enums for model context, pet state, animation,
 * payment reason, feeding and evolution outcomes, item IDs and egg kinds, plus an event carrying
 * an animation change and a serializable set of talk lines, all plain data.
 */
using UnityEngine;


public enum ModelType
{
    /// <summary>
    /// GAME takes 2; every other member aliases 1, so a switch or comparison cannot tell UI,
    /// UIModel, Show, UILib, CHOOSE, ui_model and MODEL_PUSH apart.
    /// </summary>
    UI = 1,
    GAME,
    UIModel = UI,
    Show = UI,
    UILib = UI,
    CHOOSE = UI,
    ui_model = UI,
    MODEL_PUSH = UI,
}

public enum PetState
{
    UI = 0,
    CG,
    Game
}

//宠物干啥呢
public enum PetAnimState
{
    UIIdle = 0,
    UIIdle1,
    UIIdle2,
    Idle1,
    Idle2,
    BeTap1,
    BeTap2,
    Feed1,
    Feed2,
    Born,
    OnBoat,
    OutBoat,
    LevelUp,
    Hungry,
    Jump,
    Down,
    Die,
}

public enum PetPayReason
{
	None = 0,
	Buy_Food_1,
	Buy_Food_2,
	Buy_Pet_Net,
	Evolue_Pet,
	Evolue_Pet_Super,
	Buy_Egg_Normal,
	Buy_Egg_Super,
}

public enum FeedResult
{
    /// <summary>
    /// 饲料不足
    /// </summary>
    InsufficientFood,

    /// <summary>
    /// 达到最大等级
    /// </summary>
    ReachToMaxLevel,

    /// <summary>
    /// 达到进化的进度限制
    /// </summary>
    EvoLimited,

    /// <summary>
    /// 喂养成功
    /// </summary>
    Success,
}

public enum EvoMode
{
    Normal,
    Advanced,
}

public enum EggType
{
    Normal = 0,

    Advanced = 1,
}

public enum PetItemID
{
    PetXiaobai = 30,

    Pet1 = 31,
    Pet2 = 32,
    Pet3 = 33,

    /// <summary>
    /// Values 34 to 48 are unnamed; PetMax is fixed at 49, not derived from the members above.
    /// </summary>
    PetMax = 49,

    PetNet = 70,

    Fish1 = 71,
    Fish2 = 72,
    Fish3 = 73,
    Fish4 = 74,
    Fish5 = 75,
    Fish6 = 76,
}

public enum EvoResult
{
    /// <summary>
    /// 宠物不足
    /// </summary>
    InsufficientPet,

    /// <summary>
    /// 没有达到进化条件
    /// </summary>
    NonQualified,

    /// <summary>
    /// 开始进化
    /// </summary>
    Success,
}

public class PetUIAnimChangeEvent : GameEvent
{
    public const string TAG = "evt_pet_ui_anim_change";

    public PetAnimState animState;

    public PetUIAnimChangeEvent(PetAnimState animState)
        : base("evt_pet_ui_anim_change")
    {
        this.animState = animState;
    }
}

/// <summary>
/// Serializable so Unity can store and edit these arrays; only hungry starts with entries, the
/// others start empty rather than null.
/// </summary>
[System.Serializable]
public class PetTalkText
{
    public string[] hungry = { "1", "2" };
    public string[] idle = { };
    public string[] feed = { };
    public string[] levelup = { };
    public string[] growup = { };
    public string[] getOnBoat = { };
    public string[] getOutBoat = { };
    public string[] feed2 = { };
    public string[] tap2 = { };
    public string[] hungry2 = { };
    public string[] idle2 = { };
}
