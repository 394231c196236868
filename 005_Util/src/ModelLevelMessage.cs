/*
 * Describes one level as loaded from config. analyzeData parses its string fields into star
 * thresholds, target and call id arrays, reward item lists and an item-to-probability map, all
 * kept in fields that are not serialized. The getters return those parsed results, so analyzeData
 * must run first, and ModelLevelManager.LoadConfig runs it on every entry. getResultStarNum turns
 * a score into a star count using the thresholds. ModelLevelShowMessage takes a snapshot of a
 * level together with the player's stars and VIP data for display.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ModelLevelMessage : System.IComparable
{
    public int levelID;
    public int levelType;
    public string levelTargetID;
    public int UILevelType;
    public string iconSpriteName;
    public string targetDescription;
    public int physicalConsumption;
    public string description;
    public int degree;//难度系数
    public int open_need_starNum;//开启以上关卡的所需星数
    public string Unit;
    public string callIds;

    public int ShootMode;

    [System.NonSerialized]
    private List<Item>[] _Star_Reward;//获星不同数量的得到的奖励物品
    [System.NonSerialized]
    private List<Item> _Gift_Package_Reward;//礼包类型的关卡的奖励
    [System.NonSerialized]
    private List<Item>[] _VIP_Reward;//ViP特权奖励
    private List<Item> frag_Gif;
    /// <summary>
    /// '#'-separated integers, one score threshold per star.
    /// </summary>
    public string Star_Condition_Str;
    [System.NonSerialized]
    private int[] _Star_Condition;
    public string Star_Reward_Str;
    public string Gift_Package_Reward_Str;
    public string level_reward_items_Str;
    public string level_reward_probability_Str;
    public string VIP_Reward_Str;
    public string frag_Reward_Str;
    [System.NonSerialized]
    private Dictionary<Item, int> _Level_Reward;

    public int limitTime;//关卡的限制时间
    public int minNumber;//关卡规定的最小数量

    public string gameTweenIconSprite;
    [System.NonSerialized]
    private int numberOfCoundGameOver;
    [System.NonSerialized]
    private int[] targetIdArry;

    public void analyzeData()
    {
        _Star_Reward = ModelLevelUtil.ChangeStringToItemListArray(Star_Reward_Str);
        _VIP_Reward = ModelLevelUtil.ChangeStringToItemListArray(VIP_Reward_Str);
        _Gift_Package_Reward = ModelLevelUtil.ChangeStringToItems(Gift_Package_Reward_Str);
        frag_Gif = ModelLevelUtil.ChangeStringToItems(frag_Reward_Str);

        // Every part must parse as an int, otherwise int.Parse throws FormatException.
        var s1 = this.Star_Condition_Str.Split('#');
        _Star_Condition = new int[s1.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            _Star_Condition[i] = int.Parse(s1[i]);
        }

        // Comma-separated integer ids. The same parsing is used for callIds below.
        var s2 = levelTargetID.Split(',');
        targetIdArry = new int[s2.Length];
        for (int i = 0; i < s2.Length; i++)
        {
            targetIdArry[i] = int.Parse(s2[i]);
        }

        var s4 = callIds.Split(',');
        callIdArry = new int[s4.Length];
        for (int i = 0; i < s4.Length; i++)
        {
            callIdArry[i] = int.Parse(s4[i]);
        }

        var temp_items = ModelLevelUtil.ChangeStringToItems(level_reward_items_Str);
        var probablitys = ModelLevelUtil.ChangeStringToIntList(level_reward_probability_Str);
        _Level_Reward = new Dictionary<Item, int>();
        // Pairs items with probabilities by index, so the probability list needs at least as many
        // entries as the item list.
        for (int i = 0; i < temp_items.Count; i++)
        {
            _Level_Reward.Add(temp_items[i], probablitys[i]);
        }
        // Count needed to finish the level: minNumber for UILevelType 3, otherwise the last star
        // threshold. For example, "10#20#30" gives 30.
        numberOfCoundGameOver = (this.UILevelType == 3) ? this.minNumber : _Star_Condition[_Star_Condition.Length - 1];
    }

    public int[] GetTargetIdArry()
    {
        return targetIdArry;
    }

    int[] callIdArry;

    public int[] GetCallIdArry()
    {
        return callIdArry;
    }

    public List<Item> GetFragArray()
    {
        return frag_Gif;
    }

    public int getFinishGameNumber()
    {
        return numberOfCoundGameOver;
    }



    public int getLimitTime()
    {
        return this.limitTime;
    }

    public List<Item> getVIPRewardByVIPLevel(int level)
    {
        // Clamps the level into 0..length. For example, level 5 with 3 tiers uses index 2, and 0
        // or below returns an empty list.
        level = (level > _VIP_Reward.Length) ? _VIP_Reward.Length : level;
        level = (level <= 0) ? 0 : level;
        if (level <= 0)
            return new List<Item>();
        else
            return this._VIP_Reward[level - 1];
    }

    public string getTargetDescription(int starNum)
    {
        // Clamps the index into 0..Length-1, then replaces every "X" in targetDescription with
        // that threshold.
        starNum = (starNum <= 0) ? 0 : (starNum < _Star_Condition.Length) ? starNum : _Star_Condition.Length - 1;
        return this.targetDescription.Replace("X", _Star_Condition[starNum].ToString());
    }

    public string[] getTargetsDescription()
    {
        string[] targets = new string[_Star_Condition.Length];
        for (int i = 0; i < _Star_Condition.Length; i++)
        {
            // Each threshold is shown as the number followed by Unit.
            targets[i] = this.getTargetSimpleMode(_Star_Condition[i]);
        }
        return targets;
    }
    public List<string> getLevelRewardSpriteNames()
    {
        List<string> temp = new List<string>();
        foreach (KeyValuePair<Item, int> pair in _Level_Reward)
        {
            temp.Add(pair.Key.spriteName);
        }
        return temp;
    }
    public List<Item> GetLevelRewardItems()
    {
        var ita = new List<Item>();
        foreach (KeyValuePair<Item, int> pair in _Level_Reward)
        {
            ita.Add(pair.Key);
        }
        return ita;
    }
    public int getResultStarNum(int score)
    {
        if (score <= 0)
        {
            return 0;
        }
        // Scans from the last threshold down and returns the first star count whose threshold the
        // score reaches. For example, thresholds 10,20,30 and score 25 give 2, and a score below
        // 10 gives 0.
        for (int i = _Star_Condition.Length; i > 0; i--)
        {
            if (score < _Star_Condition[i - 1])
                continue;
            return i;
        }
        return 0;
    }
    public List<Item> getLevelCompleteReward()
    {
        List<Item> temp = new List<Item>();
        foreach (KeyValuePair<Item, int> pair in _Level_Reward)
        {
            // Each item is rolled on its own with its own probability value.
            if (ModelLevelUtil.Probability(pair.Value))
            {
                temp.Add(pair.Key);
            }
            else
            {
                continue;
            }
        }
        return temp;
    }
    private string getTargetSimpleMode(int target)
    {
        return target + this.Unit;
    }

    #region 为获取私有变量 增加的 Getters 方法
    /// <summary>
    /// Orders levels by levelID, and throws ArgumentException for anything that is not a
    /// ModelLevelMessage.
    /// </summary>
    public int CompareTo(object obj)
    {
        ModelLevelMessage mess = obj as ModelLevelMessage;
        if (mess == null) throw new System.ArgumentException("obj");
        return levelID.CompareTo(mess.levelID);
    }
    public List<Item>[] getStarReward()
    {
        // Returns the field itself, so changes made by the caller affect this level.
        return _Star_Reward;
    }
    public List<Item> getGiftPackageReward()
    {
        return _Gift_Package_Reward;
    }
    public Dictionary<Item, int> getLevelReward()
    {
        return _Level_Reward;
    }
    public int[] getStarCondition()
    {
        return _Star_Condition;
    }
    public List<Item>[] getVIPReward()
    {
        return _VIP_Reward;
    }
    #endregion
}


public class ModelLevelShowMessage
{
    public int id;
    public string[] starTargets;//星级条件
    public int starNumber;//该关卡的过关获星数
    public string target;
    public string levelName;

    public List<string> probablyRewardSpriteName;
    public List<Item>[] Star_Reward;

    public int[] levelTargetId;
    public int[] callIdArry;
    public List<Item> vipReward;
    public string showVIPLevel;
    public int physicalPoint;
    public LevelType levelType;
    public string iconSprite;
    public List<Item> levelRewards;
    public ModelLevelMessage Full_Message;
    /// <summary>
    /// Copies display data from an analyzed level, the player's stars on it and the player's VIP
    /// level.
    /// </summary>
    public ModelLevelShowMessage(ModelLevelMessage message, int starNum, int vipLevel)
    {
        this.id = message.levelID;
        this.starTargets = message.getTargetsDescription();
        this.starNumber = starNum;
        // The main target text uses the first star threshold.
        this.target = message.getTargetDescription(0);
        this.levelName = message.description;
        this.levelType = (LevelType)message.levelType;
        this.probablyRewardSpriteName = message.getLevelRewardSpriteNames();
        this.Star_Reward = message.getStarReward();
        this.iconSprite = message.iconSpriteName;
        levelRewards = message.GetLevelRewardItems();
        levelTargetId = message.GetTargetIdArry();
        callIdArry = message.GetCallIdArry();

        // Shows the reward for the next VIP tier, clamped by getVIPRewardByVIPLevel. The tier name
        // shows the next level when one exists, otherwise the current one.
        vipReward = message.getVIPRewardByVIPLevel(vipLevel + 1);
        if (VipManager.instance.hasNextLevel())
        {
            showVIPLevel = VipManager.instance.getVIPNameByLevel(vipLevel + 1);
        }
        else
        {
            showVIPLevel = VipManager.instance.getVIPNameByLevel(vipLevel);
        }
        physicalPoint = message.physicalConsumption;
        Full_Message = message;
    }
}
