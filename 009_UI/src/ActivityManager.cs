/*
 * Keeps the arena ranking in memory in a singleton that is created on first use.
 * GetActivityRankData asks the SDK for the competition JSON. ParseData then rebuilds mRankData,
 * which is a list plus a map keyed by userId with the player's own entry appended last, and
 * reports success or failure through the single stored callback. GetChanllenges picks three
 * opponents from that data, or starts a fetch instead when online with nothing loaded. Other
 * members read ServerData parameters for the challenge price, reward text and daily limit, and
 * persist the avatar id, the update flag and a per-day challenge counter through PlayerUtils.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public class UIActivityManager
{
    static UIActivityManager instance;

    public static UIActivityManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIActivityManager();
            }
            return instance;
        }
    }


    /// <summary>
    /// Rebuilt in place by ParseData; the getters below return this same object, so callers holding
    /// it see later refreshes.
    /// </summary>
    private ActivityRankData mRankData = new ActivityRankData();
    private List<int> rankedData = new List<int>();
    private bool isActivityOpen = true;
    /// <summary>
    /// Taken from data.id during parsing; it stays 0 until a response gets that far.
    /// </summary>
    public int selfUserId = 0;

    private ActivityRankData mVirsual = new ActivityRankData();
    private Dictionary<int, int> mViralRankScoreMap = new Dictionary<int, int>();
    private Dictionary<int, int> mViralRankAttackMap = new Dictionary<int, int>();


    private UIActivityManager()
    {

    }

    /// <summary>
    /// Starts a ranking fetch with no callback, so the result only fills mRankData.
    /// </summary>
    public void Initialize()
    {
        UIAvatarManager.Initialize();
        //请求竞技场数据
        GetActivityRankData(null);
    }

    public bool IsNeedUpdateUserInfo
    {
        get
        {
            return ServerData.GetBoolParam("isNeedUpdateUserInfo", true);
        }
    }
    /// <summary>
    /// Persisted avatar choice, 1 when never saved; ParseData copies it into the player's own rank
    /// entry.
    /// </summary>
    public int Avatarid
    {
        get
        {
            return PlayerUtils.GetInt("user_avatar_id____", 1);
        }
        set
        {
            PlayerUtils.Save("user_avatar_id____", value);
        }
    }
    /// <summary>
    /// Only one callback is stored; each GetActivityRankData call replaces it, and every later
    /// ParseData invokes whichever callback is stored at that moment.
    /// </summary>
    private CallBack_Void_B OnGotActivityRankDataCallback = null;
    /// <summary>
    /// Returns null when online with no ranking loaded, after starting a fetch whose callback
    /// reports the outcome. Offline it works from whatever is cached, so an empty list is returned
    /// as is.
    /// </summary>
    public List<ActivityRankItem> GetChanllenges(CallBack_Void_B callback)
    {
        if (PaymentManager.instance.paymentSdk.isHaveInternet)
        {
            if (!HaveData())
            {
                GetActivityRankData(callback);
                return null;
            }
        }
     
        // With three or fewer entries, the player's own included, the whole list is returned
        // unchanged.
        if (mRankData.rankItems.Count <= 3)
        {
            return mRankData.rankItems;
        }

        List<ActivityRankItem> above = new List<ActivityRankItem>();
        int itemCount = mRankData.rankItems.Count;

        for (int i = 0; i < itemCount; i++)
        {
            if (mRankData.rankItems[i].rank < mRankData.selfRank.rank)
            {
                above.Add(mRankData.rankItems[i]);
            }
        }
        // Tops up from the start of the list until three candidates exist. Because more than three
        // entries are present, this always reaches three within the first three indices, so the
        // player's entry, appended last, is never added. Example: with self at rank 2, only rank 1
        // qualifies, so the first two other list entries are added in list order.
        if (above.Count < 3)
        {
            int itemTop = 0;
            itemCount = 3 - above.Count;
            while (above.Count < 3 && itemTop < mRankData.rankItems.Count)
            {
                if (!above.Contains(mRankData.rankItems[itemTop]))
                {
                    above.Add(mRankData.rankItems[itemTop]);
                }
                itemTop++;
            }
        }

        List<ActivityRankItem> selected = new List<ActivityRankItem>();

        // Draws three distinct entries at random, removing each pick so it cannot repeat; above
        // always holds at least three here.
        for (int i = 0; i < 3; i++)
        {
            int index = UnityEngine.Random.Range(0, above.Count);
            selected.Add(above[index]);
            above.RemoveAt(index);
        }

        above.Clear();

        return selected;

    }
    /// <summary>
    /// 是否有数据
    /// </summary>
    public bool HaveData()
    {
        // False for a missing container or an empty list, which is also the state after a failed
        // parse.
        if (mRankData == null || mRankData.rankItems == null || mRankData.rankItems.Count <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// 获取名次数据
    /// </summary>
    public ActivityRankData GetVirsualRankData()
    {
        return mRankData;
    }

    /// <summary>
    /// 查找与自己名次最接近的名次
    /// </summary>
    ActivityRankItem FindPerfectRank(int rank,ActivityRankData data)
    {
        // Builds a synthetic entry for the given rank from the closest real entries. above is the
        // nearest entry with a larger rank number, and blow is the nearest with an equal or
        // smaller one. Example: rank 5 against ranks 3, 4, 7 and 9 picks rank 7 as above and rank
        // 4 as blow.
        ActivityRankItem item = new ActivityRankItem();
        item.rank = rank;

        ActivityRankItem above = null;
        ActivityRankItem blow = null;
        int subAbove = 9999;
        int subBlow = -9999;
        int diff;

        int len = data.rankItems.Count;
        // With fewer than two entries in data, it adds 500 to 2999 (Unity's int Random.Range
        // excludes the upper bound) to the score and attack of the last entry of mRankData, which
        // must then hold at least one entry.
        if (len < 2)
        {
            item.score = UnityEngine.Random.Range(500, 3000) + mRankData.rankItems[mRankData.rankItems.Count - 1].score;
            item.attack= UnityEngine.Random.Range(500, 3000) + mRankData.rankItems[mRankData.rankItems.Count - 1].attack;
            return item;
        }

        for (int i = 0; i < len; i++)
        {
            diff = data.rankItems[i].rank - rank;
            if (diff > 0)
            {
                if (diff < subAbove)
                {
                    subAbove = diff;
                    above = data.rankItems[i];
                }
            }
            else {
                if (diff > subBlow) {
                    subBlow = diff;
                    blow = data.rankItems[i];
                }
            }
        }

        // When no entry lies on one side, a randomly chosen entry stands in for it.
        if (above == null)
        {
            above = data.rankItems[UnityEngine.Random.Range(0, data.rankItems.Count)];
        }
        if (blow == null)
        {
            blow = data.rankItems[UnityEngine.Random.Range(0, data.rankItems.Count)];
        }

        int maximum = above.score;
        int minimum = blow.score;

        int maxAttack = above.attack;
        int minAttack = blow.attack;

        // Three independent 10% rolls (a value of 0 to 99 below 10) each nudge one bound. The
        // first lowers maxAttack by up to 999, but only when it exceeds 1000. The others raise
        // minAttack or minimum by up to a tenth of itself.
        int r = UnityEngine.Random.Range(0, 100);
        if (r < 10)
        {
            int v = maxAttack > 1000 ? 1000 : 0;
            maxAttack -= UnityEngine.Random.Range(0, v);
        }

        r = UnityEngine.Random.Range(0, 100);
        if (r < 10) {
            minAttack += UnityEngine.Random.Range(0, minAttack / 10);
        }

        r = UnityEngine.Random.Range(0, 100);
        if (r < 10)
        {
            minimum += UnityEngine.Random.Range(0,minimum / 10);
        }

        // Score and attack are drawn between the above and blow values.
        item.score = UnityEngine.Random.Range(maximum, minimum);
        item.attack = UnityEngine.Random.Range(maxAttack, minAttack);


        return item;
    }



    /// <summary>
    /// 跳过排行榜
    /// </summary>
    public void IgnoreRanks()
    {
        // Refetches only when six or fewer entries, the player's own included, are loaded; the
        // fetch runs without a callback.
        if (mRankData.rankItems.Count <= 6)
        {
            GetActivityRankData(null);
        }
    }

    /// <summary>
    ///  获取竞技场数据
    /// </summary>
    public void GetActivityRankData(CallBack_Void_B callback)
    {
        OnGotActivityRankDataCallback = callback;
        // The SDK result goes straight into ParseData, so a null or empty string is reported as
        // failure.
        AldeniaManager.instance.aldeniaSDK.GetCompetitionData((result) =>
        {
            ParseData(result);
        });
    }

    /// <summary>
    /// Expects JSON with status and data. data must hold id, fightRank (an object whose values are
    /// rank entries), myRank and a numeric endTime. Any exception in the outer block clears both
    /// collections and reports false, so a failed parse leaves no partial ranking.
    /// </summary>
    public void ParseData(string data)
    {
        if (!string.IsNullOrEmpty(data))
        {
            try
            {
                // Clearing first makes a refresh replace the ranking rather than append to it.
                mRankData.rankItems.Clear();
                mRankData.rankMaps.Clear();
                JsonData temp = JsonMapper.ToObject(data);
                int status = int.Parse(temp["status"].ToString());
                // Status 1 or -101 marks the activity open; any other value closes it, while
                // parsing still continues.
                if (status == 1 || status == -101)
                {
                    isActivityOpen = true;
                }
                else
                {
                    isActivityOpen = false;
                }
                System.Collections.IDictionary dataTemp = (System.Collections.IDictionary)temp["data"];
                JsonData dataTemp2 = temp["data"];
                selfUserId = int.Parse(dataTemp["id"].ToString());
                if (dataTemp.Contains("reward"))
                {
                    JsonData jsonTemp = dataTemp["reward"] as JsonData;
                    if (jsonTemp.IsArray)
                    {
                    }
                }
                System.Collections.IDictionary rankTemp = dataTemp["fightRank"] as System.Collections.IDictionary;
                //生成排行
                foreach (var item in rankTemp.Keys)
                {
                    var info = ParseRankItem((System.Collections.IDictionary)rankTemp[item]);
                    info.isMine = false;
                    mRankData.rankItems.Add(info);

                    // Dictionary.Add throws on a repeated uid, which aborts the whole parse
                    // through the outer catch; the player's own uid must also differ from every
                    // listed uid.
                    mRankData.rankMaps.Add(info.userId, info);
                }

                //接下来解析主角数据
                var self = dataTemp2["myRank"];
                ActivityRankItem selfItem = new ActivityRankItem();
                selfItem.isMine = true;
                selfItem.avatarId = Avatarid;
                // A missing or malformed myRank does not fail the parse. The player gets uid
                // 99999, zero score and attack, rank 99999999 and the SDK nickname, so every
                // listed entry counts as ranked higher.
                try
                {
                    selfItem.userId = int.Parse(self["uid"].ToString());
                    selfItem.attack = int.Parse(self["fight"].ToString());
                    selfItem.score = int.Parse(self["score"].ToString());
                    selfItem.rank = int.Parse(self["rank"].ToString());
                    selfItem.nickName = self["nickname"].ToString();
                }
                catch (Exception ex)
                {
                    HowinLog.Error("解析自己数据的时候报错 ：" + ex.Message);
                    //排行榜上无数据
                    selfItem.userId = 99999;
                    selfItem.attack = 0;
                    selfItem.score = 0;
                    selfItem.rank = 99999999;
                    selfItem.nickName = AldeniaManager.instance.aldeniaSDK.getNickName();
                }

                // The player's entry always goes last in rankItems and is also kept as selfRank.
                mRankData.rankItems.Add(selfItem);
                mRankData.rankMaps.Add(selfItem.userId, selfItem);
                mRankData.selfRank = selfItem;

                // endTime must parse as a long, or the parse is reported as failed.
                long timeRemain = long.Parse(dataTemp["endTime"].ToString());


                if (OnGotActivityRankDataCallback != null)
                {
                    OnGotActivityRankDataCallback(true);
                }

            }
            catch (Exception ex)
            {
                HowinLog.Error("解析竞技场数据出错了 : " + ex.Message);
                mRankData.rankItems.Clear();
                mRankData.rankMaps.Clear();
                if (OnGotActivityRankDataCallback != null)
                {
                    OnGotActivityRankDataCallback(false);
                }
            }
        }
        else
        {
            if (OnGotActivityRankDataCallback != null)
            {
                OnGotActivityRankDataCallback(false);
            }
        }
    }


    /// <summary>
    /// Maps one server entry (fight, score, rank, nickname, uid) to an item; int.Parse throws on a
    /// missing or non-numeric field. The avatar is derived from uid and falls in 1..N, where N is
    /// the avatar count. For N = 5 and uid 12: 12 % 5 + 1 = 3, then (3 + 5) % 5 + 1 = 4. Uid -3
    /// gives -2, then 4. N = 0 throws a division by zero.
    /// </summary>
    public static ActivityRankItem ParseRankItem(System.Collections.IDictionary dic)
    {
        ActivityRankItem rankItem = new ActivityRankItem();
        rankItem.attack = int.Parse(dic["fight"].ToString());
        rankItem.score = int.Parse(dic["score"].ToString());
        rankItem.rank = int.Parse(dic["rank"].ToString());
        rankItem.nickName = dic["nickname"].ToString();
        rankItem.userId = int.Parse(dic["uid"].ToString());

        int length = UIAvatarManager.GetAllAvatars().Count;

        rankItem.avatarId = rankItem.userId % length + 1;
        rankItem.avatarId = ((rankItem.avatarId + length) % length) + 1;
        return rankItem;
    }

    /// <summary>
    /// 获取自己的数据
    /// </summary>
    public ActivityRankItem GetSelfRankData()
    {
        return mRankData.selfRank;
    }

    /// <summary>
    /// 获取指定的itemdata
    /// </summary>
    public ActivityRankItem GetRankData(int userId)
    {
        // Returns null for an unknown uid, including after a failed parse.
        if (mRankData.rankMaps.ContainsKey(userId))
        {
            return mRankData.rankMaps[userId];
        }
        return null;
    }

    /// <summary>
    /// 获取所有的数据
    /// </summary>
    public ActivityRankData GetActivityRankData()
    {
        return mRankData;
    }

    /// <summary>
    /// 使用已解锁的角色挑战的概率。
    /// </summary>
    public int GetVSUnLockRolrRate => ServerData.GetIntParam("useUnlockRoleRateInVS",70);

    /// <summary>
    ///挑战名次的消耗。
    /// </summary>
    public Item ChanllengePrice
    {
        // Reads id_level_quality, default "1_5_3". With fewer than three parts it falls back to
        // item 1 at level 5 with quality 3, while a non-numeric part makes int.Parse throw.
        get
        {
            string temp = ServerData.GetStringParam("chanllengePrice","1_5_3");
            string[] items = temp.Split('_');
            int id = -1;
            int level = -1;
            int quality = -1;

            if (items.Length < 3)
            {
                Item item1 = ItemManager.instance.CloneItem(1,5);
                item1.quality = 3;
                return item1;
            }

            id = int.Parse(items[0]);
            level = int.Parse(items[1]);
            quality = int.Parse(items[2]);

            Item item = ItemManager.instance.CloneItem(id, level);
            item.quality = quality;


            return item;
        }
    }
    private bool isRankListDataDirty = true;
    public bool IsRankLitDirty
    {
        get {
            return isRankListDataDirty;
        }
        set {
            this.isRankListDataDirty = value;
        }
    }

    /// <summary>
    /// Stored as 1 or 0; any other stored value reads as false.
    /// </summary>
    public bool HasUpdateUserInfo
    {
        get
        {
            return PlayerUtils.GetInt("has_update_user_info", 0) == 1;
        }
        set
        {
            PlayerUtils.Save("has_update_user_info",value?1:0);
        }
    }

    /// <summary>
    /// 每天可挑战几次
    /// </summary>
    public int CanCompetitionTimeTotal => ServerData.GetIntParam("getCompetitionTimesTotal",3);

    /// <summary>
    /// Challenges used today, stored under a key built from the local year, month and day without
    /// zero padding, so each new day starts from 0.
    /// </summary>
    public int HasCompetitionTimes
    {
        get
        {
            string key = "";
            DateTime dt = DateTime.Now;
            key = dt.Year + "_" + dt.Month + "_" + dt.Day;
            return PlayerUtils.GetInt("hasCompetitionTimes_" + key,0);
        }
        set
        {
            string key = "";
            DateTime dt = DateTime.Now;
            key = dt.Year + "_" + dt.Month + "_" + dt.Day;
            PlayerUtils.Save("hasCompetitionTimes_" + key, value);
        }
    }

    /// <summary>
    /// 活动是否开启
    /// </summary>
    public ActivityStatus IsActivityOpen
    {
        // Reflects the last parsed status; before any parse it reports open, because
        // isActivityOpen starts true.
        get
        {
            if (!isActivityOpen)
            {
                return ActivityStatus.未开启;
            }

            return ActivityStatus.开启;
        }
    }

    public string GetRankReward
    {
        get
        {
            return ServerData.GetStringParam("rankRewardData", "24|1_1_10");
        }
    }

    public void CatchNPC(int npcID)
    {
        if (instance!=null)
        {
        }
    }


    /// <summary>
    /// Picks any entry, the player's own included; with an empty list, index 0 is out of range and
    /// throws.
    /// </summary>
    public ActivityRankItem GetRandomData()
    {
        return mRankData.rankItems[UnityEngine.Random.Range(0, mRankData.rankItems.Count)];
    }


}

/// <summary>
/// One parsed ranking: rankItems keeps server order with the player last, rankMaps indexes the same
/// objects by uid, and selfRank points at the player's entry.
/// </summary>
public class ActivityRankData
{
    public List<ActivityRankItem> rankItems = new List<ActivityRankItem>();
    public Dictionary<int, ActivityRankItem> rankMaps = new Dictionary<int, ActivityRankItem>();
    public ActivityRankItem selfRank;
    public int chanllengeTimesTotal;
    public int chanllengeTimesRemain;
    public long TimeRemain;


}
