/*
 * Holds the level definitions keyed by level number, tracks the selected level, and links the
 * level screens to the progress, stamina, item and VIP singletons. Initialize loads the level
 * config, then the special-level config, then calls InitData on each special entry. Callers must
 * set CurLevelID before calling enterGame, gameOverAndGetReward, challengeFailed or the
 * star-reward methods, because these index levelMessages by it and a missing key throws
 * KeyNotFoundException. Per-player flags such as degree purchases, claimed stars and special-level
 * counts are saved through PlayerUtils under string keys built from a level or chapter id. The
 * chapter helpers split levels numbered from 1 into groups of chapterLevelNums.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class ModelLevelManager : MonoBehaviour
{
    /// <summary>
    /// Serves as the load name in LoadConfig and as the name that OnCfgUpdateResult matches before
    /// it reloads.
    /// </summary>
    const string FILE_NAME = "ModelLevelData";
    [ContextMenu("测试")]
    public void Test()
    {
        // With isDebug set, enterGame skips both the progress check and the stamina cost.
        isDebug = true;
    }
    [ContextMenu("显示全部关卡")]
    public void ShowAllLevel()
    {
        // getAllLevelMessage stops at the next challenge level plus this value, so setting it to
        // the level count lists every level.
        OPEN_MORE_LEVEL = levelMessages.Count;
    }
    [ContextMenu("显示指定关卡关卡")]
    public void UnlockTheLevel()
    {
        // Grants m_SetUnlockLevel units of the BUY_UnlockLevel item.
        ItemManager.instance.AddItem(ItemID.BUY_UnlockLevel, m_SetUnlockLevel);
    }

    public static int m_SetLevelCount = 30;
    public static bool isLevelListNew = false;
    [ContextMenu("解锁全部关卡测试")]
    public void UnLockAllLevel()
    {
        ItemManager.instance.AddItem(ItemID.BUY_UnlockLevel, 1000);
    }


    public bool isDebug = false;//测试模式
    /// <summary>
    /// Number of levels past the next challenge level that getAllLevelMessage returns. For example,
    /// next challenge 4 plus 3 lists levels 1 to 7, if that many exist.
    /// </summary>
    private int OPEN_MORE_LEVEL = 3;
    /// <summary>
    /// Keyed by each entry's levelID. getAllLevelMessage and the chapter helpers assume the keys
    /// run from 1 to Count with no gaps.
    /// </summary>
    private Dictionary<int, ModelLevelMessage> levelMessages = new Dictionary<int, ModelLevelMessage>();
    private List<ModelLevelMessage> levelMessagestemp;
    /// <summary>
    /// Stays 0 until set, and getModelLevelGameMessage returns null while it is 0 or negative.
    /// </summary>
    private int curLevelID;
    private ModelLevelManager()
    {

    }

    public void UpdateGameUI(float point)
    {
    }
    public void UpdateBossBlood(float curBlood, float maxBlood)
    {

    }
    public void GameDead(float point)
    {

    }
    public void GameTimeOver(float point)
    {

    }
    public void GameFinish(float time)
    {
        // Forwards the finish time to the static ModelLevelImpl of ModelLevelUIController.
        ModelLevelUIController.ModelLevelImpl.GameFinish(time);
    }

    public int getLevelNumber()
    {
        return this.levelMessages.Count;
    }

    public List<int> getLevelIds()
    {
        // Copies the keys in the dictionary's enumeration order.
        List<int> keys = new List<int>();
        foreach (int key in levelMessages.Keys)
        {
            keys.Add(key);
        }
        return keys;
    }

    public ModelLevelMessage getModelLevelMessage()
    {
        return this.levelMessages[curLevelID];
    }
    public ModelLevelMessage getModelLevelMessage(int level)
    {
        return this.levelMessages[level];
    }
    public ModelLevelSimpleMessage getModelLevelSimpleMessage(int level)
    {
        return new ModelLevelSimpleMessage(this.levelMessages[level], getLevelStarNumer(level));
    }
    public List<ModelLevelSimpleMessage> getAllLevelMessage()
    {
        List<ModelLevelSimpleMessage> messages = new List<ModelLevelSimpleMessage>();
        // Upper bound on how many levels are listed. The loop also stops at the level count.
        var curChallengeLevel = ModelLevelCompleteManager.instance.NextChallengeLevel() + OPEN_MORE_LEVEL;
        for (int i = 0; i < levelMessages.Count && i < curChallengeLevel; i++)
        {
            // Reads ids i+1, so ids 1..n must all exist. A gap throws KeyNotFoundException.
            var item = new ModelLevelSimpleMessage(this.levelMessages[i + 1], getLevelStarNumer(i + 1));
            messages.Add(item);
        }
        return messages;
    }
    public ModelLevelShowMessage getLevelShowMessage()
    {
        return new ModelLevelShowMessage(this.levelMessages[curLevelID], getLevelStarNumer(curLevelID), getPlayerVipLevel());
    }
    public ModelLevelGameMessage getModelLevelGameMessage(bool other = false)
    {
        // Passing true skips the positive-id check but still throws if the id is missing.
        if (other)
        {
            return new ModelLevelGameMessage(this.levelMessages[curLevelID]);
        }
        if (curLevelID > 0)
        {
            return new ModelLevelGameMessage(this.levelMessages[curLevelID]);
        }
        return null;
    }
    //进入关卡
    public EnterGameResult enterGame()
    {
        // Debug mode, or any id above 200, stores the scene id without checking progress or
        // spending stamina.
        if (isDebug || this.CurLevelID > 200)
        {
            GameDataManager.setVal(G_DataType.SCENE_TEST, curLevelID);
            return EnterGameResult.Success;
        }

        // Only levels up to the next challenge level can be entered. For example, next challenge 5
        // allows levels 1 to 5.
        if (curLevelID > getNextChanllegeLevel())
        {
            return EnterGameResult.Last_Level_Not_Complete;
        }
        else
        {
            // Stamina is spent before the scene id is stored. If spending fails, nothing is
            // recorded and Lock_Physical is returned.
            if (!PhysicalSystem.instance.costPhysicalPoint(levelMessages[curLevelID].physicalConsumption))
                return EnterGameResult.Lock_Physical;
            GameDataManager.setVal(G_DataType.SCENE_TEST, curLevelID);
            return EnterGameResult.Success;
        }
    }
    public int getNextChanllegeLevel()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    public ChallengeFailedResultMessage challengeFailed(int resultNum)
    {
        return new ChallengeFailedResultMessage(levelMessages[curLevelID], resultNum);
    }
    public bool isChallegeFail(int resultNum)
    {
        // Returns true when the star count for resultNum equals the number of star conditions,
        // that is, when the score meets every threshold.
        int count = levelMessages[curLevelID].getResultStarNum(resultNum);
        return count == levelMessages[curLevelID].getStarCondition().Length;
    }

    public GameOverMessage gameOverAndGetReward(int resultNum)
    {
        int starCount = 0;
        // A negative result means failure with 0 stars. Otherwise KillBoss and KillSpecialEnemy
        // levels always give 3 stars, and all other types use getResultStarNum thresholds.
        if (resultNum < 0)
            starCount = 0;
        else
            starCount = (levelMessages[curLevelID].levelType == (int)LevelType.KillBoss || levelMessages[curLevelID].levelType == (int)LevelType.KillSpecialEnemy) ? 3 : levelMessages[curLevelID].getResultStarNum(resultNum);

        // getLevelStarNumer still returns the best star count from before this run, because
        // UpdateMessage is only called further down.
        var mess = new GameOverMessage(levelMessages[curLevelID], starCount, getPlayerVipLevel(), getLevelStarNumer(curLevelID));
        if (starCount == 0)
        {
            // A result with no stars gets no rewards, and the level's stamina cost is refunded.
            mess.rewardItems = new List<Item>();//失败或者没有获得星星，没有奖励
            PhysicalSystem.instance.returnPhysicalForFailed(levelMessages[curLevelID].physicalConsumption);
        }
        else
        {
            getRewardByItems(mess.rewardItems);
            // Grants the star reward for each newly reached tier only. For example, an old best of
            // 1 and 3 stars now gives star-reward indexes 1 and 2. This must run before
            // UpdateMessage, which would otherwise raise the stored best.
            for (int i = getLevelStarNumer(curLevelID); i < starCount; i++)//获得增加星级的奖励
            {
                getRewardByItems(levelMessages[curLevelID].getStarReward()[i]);
            }
        }
        // UILevelType 3 marks a special level here and in ModelLevelMessage.analyzeData.
        bool isSpecial = levelMessages[curLevelID].UILevelType == 3 ? true : false;
        // True when the level was won and it is not the last level by count.
        bool hasLeftLv = starCount > 0 && curLevelID < getLevelNumber();
        ModelLevelCompleteManager.instance.UpdateMessage(resultNum, starCount, isSpecial, hasLeftLv);
        return mess;
    }

    public void SetUILvelShowStar(int level, int starNum)
    {
        PlayerUtils.Save("UILvelShowStar" + level, starNum);
    }

    public int GetUILvelShowStar(int level)
    {
        return PlayerUtils.GetInt("UILvelShowStar" + level, 0);
    }

    public void GetStarReward(int starNum)
    {
        // Returns early when starNum is at or below the count already claimed, or above 3.
        // Otherwise it grants only tier starNum (index starNum-1) and records starNum. For
        // example, claimed 1 and then asking for 3 grants tier 3, and a later request for 2
        // returns early.
        if ((starNum <= GetUILvelShowStar(curLevelID)) || starNum > 3)
        {
            return;
        }

        getRewardByItems(levelMessages[curLevelID].getStarReward()[starNum - 1]);
        SetUILvelShowStar(curLevelID, starNum);
    }

    public void getVIPModelLevelReward()
    {
        // VIP level 0 gets nothing. getVIPRewardByVIPLevel clamps higher levels to the rewards
        // that are configured.
        if (getPlayerVipLevel() > 0)
            getRewardByItems(levelMessages[curLevelID].getVIPRewardByVIPLevel(getPlayerVipLevel()));
    }
    public void UpdateVIPFromResultPanle()
    {
    }
    public int getAllStarNumbers()
    {
        int num = ModelLevelCompleteManager.instance.GetAllStarNumber();
        return num;
    }
    public int getPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalPoint();
    }
    public int getMaxPhysicalNumber()
    {
        return PhysicalSystem.instance.getPhysicalLimit();
    }
    public string getRemainTimeForRecoverPhysicalString()
    {
        // Formats remaining seconds as minutes:seconds. For example, 125 gives "2:05".
        return (PhysicalSystem.instance.getPhysicalRecoverRemainTime() / 60).ToString("D1") + ":" + (PhysicalSystem.instance.getPhysicalRecoverRemainTime() % 60).ToString("D2");
    }
    public int getRemainTimeForRecoverPhysicalInt()
    {
        return PhysicalSystem.instance.getPhysicalRecoverRemainTime();
    }
    public bool buyPhysical(int point)
    {
        return PhysicalSystem.instance.buyPhysicalByPoint(point);
    }
    public bool buyPermanent()
    {
        return PhysicalSystem.instance.buyPermanent();
    }
    public bool isPermanent()
    {
        return PhysicalSystem.instance.isPermanent();
    }
    public void Initialize()
    {
        // The level config is loaded first, and LoadConfig ends by calling
        // ModelLevelCompleteManager.Init. The special list must be loaded before InitData runs on
        // its entries.
        LoadConfig();
        LoadSpecialLevelConfig();
        foreach (SpecialLevelConfig item in this.specialLevelMessage)
        {
            item.InitData();
        }
    }
    public void LoadConfig()
    {
        ModelLevelConfig config = ModelLevelConfig.getInstance();
        List<ModelLevelMessage> messages = new List<ModelLevelMessage>();
        // OnCfgUpdateResult is passed as the callback for config updates, and it runs this method
        // again.
        bool result = FileUtil.loadConfig<List<ModelLevelMessage>>(FILE_NAME, ref messages, OnCfgUpdateResult, false);
        levelMessagestemp= new List<ModelLevelMessage>();
        foreach (ModelLevelMessage item in messages)
        {
            item.analyzeData();
            // A repeated id overwrites the earlier entry. On reload, ids missing from the new data
            // stay in the dictionary.
            levelMessages[item.levelID] = item;
        }
        // Runs after every load, including reloads started by the update callback.
        ModelLevelCompleteManager.instance.Init();
    }

    void OnCfgUpdateResult(string cfgName)
    {
        // The callback can be fired for other config names, and only FILE_NAME triggers a reload.
        if (cfgName == FILE_NAME)
        {
            LoadConfig();
        }
    }


    public int getLevelStarNumer(int level)
    {
        int starNum = ModelLevelCompleteManager.instance.GetStarNum(level);
        return starNum;
    }

    public void getRewardByItems(List<Item> items)
    {
        foreach (Item item in items)
        {
            // Casts each item's numeric id to ItemID and adds its Count.
            ItemManager.instance.AddItem((ItemID)item.itemId, item.Count);
        }
    }

    public int getPlayerVipLevel()
    {
        return VipManager.instance.getVipLevel();
    }

    public int CurLevelID
    {
        get
        {
            return curLevelID;
        }
        set
        {
            curLevelID = value;
        }
    }
    public int uiShowLevelId = -1;

    /// <summary>
    /// 是否购买当前关卡的进阶关卡
    /// </summary>
    /// <returns></returns>
    public bool IsCurLevelDegreeBuyed(int level = -1)
    {
        int nLev;
        // -1 means the current level.
        if (level == -1)
        {
            nLev = curLevelID;
        }
        else
        {
            nLev = level;
        }

        // The stored value is the degree that was bought, and any nonzero value counts as bought.
        int buyed = PlayerUtils.GetInt("IsCurLevelDegreeBuyed" + nLev, 0);
        if (buyed == 0)
        {
            return false;
        }

        return true;
    }

    public int GetCurLevelDegree()
    {
        // Reads the same key as IsCurLevelDegreeBuyed, and returns 0 when nothing was bought.
        return PlayerUtils.GetInt("IsCurLevelDegreeBuyed" + curLevelID, 0);
    }

    public void BuyCurLvelDegree(int degree)
    {
        // Saves the degree, then dispatches UI_LevelDegreeBuyEvent carrying the level id.
        PlayerUtils.Save("IsCurLevelDegreeBuyed" + curLevelID, degree);
        UI_LevelDegreeBuyEvent e = new UI_LevelDegreeBuyEvent(curLevelID);
        GameEventDispatcher.dispatcherEvent("UI_LevelDegreeBuyEvent", e);
    }

    private void OnDisable()
    {
        // Saves stamina state whenever this component is disabled.
        PhysicalSystem.instance.Save();
    }
    #region Level UI Mgr



    /// <summary>
    /// Levels per chapter, used by every chapter helper below.
    /// </summary>
    public int chapterLevelNums = 5;

    private static ModelLevelManager _instance;
    public static ModelLevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                // Finds the component in the scene on first access. Stays null if none exists, and
                // the search repeats on the next access.
                _instance = FindObjectOfType(typeof(ModelLevelManager)) as ModelLevelManager;
            }
            return _instance;
        }
    }

    public int GetBigLevelCount()
    {
        // Chapters hold chapterLevelNums stages each. Example: 23 stages at 5 per chapter gives 5
        // chapters.
        return (this.levelMessages.Count + chapterLevelNums - 1) / chapterLevelNums;
    }

    public string GetBigLvelName(int i)
    {
        return "第" + i + "关";
    }

    public int GetNowChapter()
    {
        // Chapter of the current level. For example, level 7 at 5 per chapter gives 6/5+1 = 2.
        return (curLevelID - 1) / chapterLevelNums + 1;
    }

    public int GetChapterLevelNumber(int index)
    {
        // The last chapter may be partial. For example, with 23 levels, chapter 5 holds 23-20 = 3
        // levels.
        if (index == GetBigLevelCount())
        {
            return this.levelMessages.Count - (index - 1) * chapterLevelNums;
        }
        else
        {
            return chapterLevelNums;
        }
    }

    public int GetChapterSoecialNum(int index)
    {
        return 5;
    }

    public int FirstLevelInChapter(int index)
    {
        // For example, chapter 3 at 5 per chapter starts at level 11.
        return (index - 1) * chapterLevelNums + 1;
    }

    public int GetLastLevelInChapter(int index)
    {
        // For example, chapter 3 ends at 11+5-1 = 15.
        return FirstLevelInChapter(index) + GetChapterLevelNumber(index) - 1;
    }
    #endregion

    #region Special LvUI Mgr

    public int m_SetUnlockLevel = 0;

    public bool isLevelNew = false;
    List<SpecialLevelConfig> specialLevelMessage;

    public SpecialLevelConfig GetSpecialMessage(int id)
    {
        // Linear search by ChId, returning null when there is no match. specialLevelMessage is
        // filled by LoadSpecialLevelConfig.
        foreach (var item in specialLevelMessage)
        {
            if (item.ChId == id)
            {
                return item;
            }
        }
        return null;
    }





    #endregion

    #region ModelLevel

    /// <summary>
    /// Returns the same value as getNextChanllegeLevel.
    /// </summary>
    public int lastLevelIndex()
    {
        return ModelLevelCompleteManager.instance.NextChallengeLevel();
    }

    public int getLevelLength()
    {
        return this.getLevelNumber();
    }

    public GameObject GetCardPrefab()
    {
        return Resources.Load("UI/PushCardPrefab") as GameObject;
    }

    //伤害加成形象
    public GameObject GetRolePropertyEffect()
    {
        return Resources.Load("UI/RolePropertyEffect") as GameObject;
    }

    public bool IsFirstEnterGameLevelPanel
    {
        get
        {
            // True until the setter has run once. The setter ignores the value given and always
            // stores 1.
            return PlayerUtils.GetInt("IsFirstEnterGameLevelPanel", 0) == 0;
        }
        set
        {
            PlayerUtils.Save("IsFirstEnterGameLevelPanel", 1);
        }
    }

    public string GetTypeNmae(LevelType type)
    {
        switch (type)
        {
            case LevelType.KillEnemy:
                return "防守关";
            case LevelType.Protect:
                return "守护关";
            case LevelType.KillSpecialEnemy:
                return "特殊关";
            case LevelType.KillBoss:
                return "领主关";
            case LevelType.HoldTime:
                return "坚持关";
            default:
                return "普通关";
        }
    }



    void OnEnable()
    {
        // Copies the instance flag into the static isLevelListNew and points uiShowLevelId at the
        // next challenge level each time the component is enabled.
        isLevelListNew = isLevelNew;
        uiShowLevelId = lastLevelIndex();
    }


    //关闭的关卡
    public string levelCloseBac
    {
        get
        {
            return "gq_tuopan_blue";
        }
    }

    //普通关卡
    public string levelOpenBac
    {
        get
        {
            return "gq_tuopan_yellow";
        }
    }

    //精英关卡
    public string levelSpecialBac
    {
        get
        {
            return "gq_tuopan_blue";
        }
    }

    //开启关卡正常线条
    public string levelOpenLine
    {
        get
        {
            return "gq_jiantou";
        }
    }

    //关闭关卡正常线条
    public string levelCloseLine
    {
        get
        {
            return "gq_jiantou";
        }
    }

    //当前关卡的线条
    public string levelNowLine
    {
        get
        {
            return "gq_jiantou";
        }
    }

    public int LastSpecialIndex
    {
        get
        {
            return PlayerUtils.GetInt("UILastSpecialIndex", 0);
        }
        set
        {
            PlayerUtils.Save("UILastSpecialIndex", value);
        }
    }
    public int RolePropertyTouchCount
    {
        get
        {
            return PlayerUtils.GetInt("UIRolePropertyTouchCount", 0);
        }

        set
        {
            PlayerUtils.Save("UIRolePropertyTouchCount", value);
        }
    }
    #endregion
    #region 新精英关卡
    public void LoadSpecialLevelConfig()
    {
        // Fills specialLevelMessage by ref, and the callback reloads it when this config changes.
        FileUtil.loadConfig<List<SpecialLevelConfig>>("SpecialLevelConfig", ref specialLevelMessage, OnSpecialCfgUpdateResult, false);
    }

    void OnSpecialCfgUpdateResult(string cfgName)
    {
        if (cfgName == "SpecialLevelConfig")
        {
            // The reload also re-runs InitData on every entry, matching what Initialize does.
            LoadSpecialLevelConfig();
            foreach (SpecialLevelConfig item in this.specialLevelMessage)
                item.InitData();
        }
    }

    /// <summary>
    /// 每日精英关卡挑战数
    /// </summary>
    public int SpecialLvChCount
    {
        get
        {
            // The count only holds for the day it was saved. A stored date other than today gives
            // 1 without writing anything.
            var t = SpeLvChTime;
            var now = DateTime.Now;
            if (now.Year == t.Year && now.Month == t.Month && now.Day == t.Day)
            {
                return PlayerUtils.GetInt("SpecialLvChCount", 1);
            }
            else
            {
                return 1;
            }
        }
        set
        {
            // Saving a count also stamps today's date, which the getter checks.
            PlayerUtils.Save("SpecialLvChCount", value);
            SpeLvChTime = DateTime.Now;
        }
    }

    DateTime SpeLvChTime
    {
        get
        {
            // The date is stored as a short date string and parsed back with DateTime.Parse, both
            // using the current culture. The default is DateTime.MinValue.
            string ts = PlayerUtils.GetString("SpeLvChTime", DateTime.MinValue.ToShortDateString());
            return DateTime.Parse(ts);
        }
        set
        {
            PlayerUtils.Save("SpeLvChTime", value.ToShortDateString());
        }
    }

    /// <summary>
    /// 获取当前完成数
    /// </summary>
    /// <param name="chId"></param>
    /// <returns></returns>
    public int GetSpeLvCompCount(int chId)
    {
        // Keyed per chapter id. Returns 0 when nothing has been stored.
        return PlayerUtils.GetInt("SpeLvCompCount_" + chId, 0);
    }

    /// <summary>
    /// 设定完成数
    /// </summary>
    /// <param name="chId"></param>
    /// <param name="count"></param>
    public void SetSpeLvCompCount(int chId, int count)
    {
        PlayerUtils.Save("SpeLvCompCount_" + chId, count);
    }

    /// <summary>
    /// 获取奖励领取状态
    /// </summary>
    /// <returns>0：未领取，1：已领取</returns>
    public int GetSpeLvState(int chId)
    {
        return PlayerUtils.GetInt("SpeLvState_" + chId, 0);
    }

    /// <summary>
    /// 领取奖励
    /// </summary>
    public void SetSpeLvState(int chId)
    {
        // Stores 1, which GetSpeLvState reports as claimed.
        PlayerUtils.Save("SpeLvState_" + chId, 1);
    }

    [ContextMenu("创造精英关卡配置文件")]
    public void CreateSpecialLevelConfig()
    {
        // Builds five default entries with ChId 1 to 5 and identical other fields.
        List<SpecialLevelConfig> config = new List<SpecialLevelConfig>();
        for (int i = 0; i < 5; i++)
        {
            SpecialLevelConfig sl = new SpecialLevelConfig();
            sl.ChId = i + 1;
            sl.LevelId = 1;
            sl.ChCount = 2;
            sl.MainRewardId = 853;
            sl.ExtraRewards = "2_100,1_10,2_200";
            config.Add(sl);
        }

        // Writes to the same config name that LoadSpecialLevelConfig reads.
        FileUtil.writeConfigToFile<List<SpecialLevelConfig>>("SpecialLevelConfig", config, false);
    }

    #endregion

}
