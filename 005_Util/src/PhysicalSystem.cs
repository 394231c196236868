/*
 * Keeps the player's stamina points, stored as the ItemID.Physcial item in ItemManager, and
 * refills them with time, one point every 300 seconds up to a cap. A lazily created singleton
 * reads its saved state once. Each public query or spend first calls changeThePhysicalMessage,
 * which credits the time passed since the last call. After a permanent-stamina purchase, the timer
 * is skipped and spends always succeed. Save persists the timer and the permanent flag.
 */
using UnityEngine;

public class PhysicalSystem
{
    /// <summary>
    /// When true, spends cost nothing and refilling stops.
    /// </summary>
    bool isPermanentPhysical = false;

    
    const int Recover_Interval = 300;//回复时间 单位秒
    const int Physical_Limit = 100;//上限
    const string Save_Remain = "Physical_RemainTime";
    const string Save_LastChange = "Physical_LastChangeTime";
    const string Permanent_Physical = "Physucal_isPermanent";
     

    Item physicalPoint;//玩家拥有的体力点数
    /// <summary>
    /// Seconds until the next point. It carries partial progress between calls.
    /// </summary>
    int remainTime;//距离下次回复时间
    /// <summary>
    /// The moment up to which elapsed time has already been credited. Each refresh moves it to now.
    /// </summary>
    System.DateTime Last_Change_Time; //上次改变时间

    #region 公共部分/////////////////////////////////////////////
    static PhysicalSystem _instance;

    private PhysicalSystem()
    {
    }

    public static PhysicalSystem instance
    {
        get
        {
            // The first access builds the instance and runs Read, so saved state is loaded before
            // any use.
            if(_instance == null)
            {
                _instance = new PhysicalSystem();
                _instance.Read();
            }
            return _instance;
        }
    }
    //进入技能树，消耗体力，检测下体力点数，如果够就成功扣除，并记录 上次改变的时间，如果不够就不能进入
    public bool costPhysicalPoint(int value)
    {
        
        // With permanent stamina the spend succeeds and the count is left as it is.
        if(isPermanentPhysical)
        { 
            return true;
        }
        // Credit recovered points first, so time that has passed counts toward the check.
        changeThePhysicalMessage();
        if(physicalPoint.Count >= value)
        {
            ItemManager.instance.UseItem(ItemID.Physcial, value);
            Save();
            return true;
        }
        return false;
    }

    //进入技能树失败后，返回体力
    public void returnPhysicalForFailed(int value)
    {
        if (!isPermanentPhysical)
        {
            addPhysicalNumber(value);
        }
    }


    //购买体力
    //购买成功返回true
    //购买失败返回false
    public bool buyPhysicalByPoint(int value)
    {
        if (isPermanentPhysical)
        {
            return false;
        }
        // addPhysicalNumber refreshes afterwards, so any points above the cap are trimmed back to
        // it.
        addPhysicalNumber(value);
        
        return true;
    }

    //获取体力的点数
    public int getPhysicalPoint()
    {
        changeThePhysicalMessage();
        return physicalPoint.Count;
    }

    //体力恢复的剩余时间
    public int getPhysicalRecoverRemainTime()
    {
        changeThePhysicalMessage();
        return remainTime;
    }

    //体力的上限
    public int getPhysicalLimit()
    {
        // getPhysicalLimitUpdate returns 0, so the cap is 100.
        return Physical_Limit + getPhysicalLimitUpdate();
    }

    public bool isPermanent()
    {
        return isPermanentPhysical;
    }

    public bool buyPermanent()
    {
        if (isPermanentPhysical)
            return false;
        isPermanentPhysical = true;
        // Fills the count to the cap and resets the timer. The refresh returns early from now on,
        // so the count stays frozen.
        physicalFull();
        Save();
        return true;
    }


    #endregion    私有函数/////////////////////////////////////////////
    void addPhysicalNumber(int value)
    {
        ItemManager.instance.AddItem(ItemID.Physcial, value);
        changeThePhysicalMessage();
    }


    void changeThePhysicalMessage()
    {
        if(isPermanent())
        {
            return;
        }
        // A negative span, where the clock went backwards, credits nothing, yet Last_Change_Time
        // still moves to now.
        System.DateTime now = ModelLevelUtil.GetNowTime();
        int timespan = (int)(now - Last_Change_Time).TotalSeconds;
        // If the count is already at or over the cap, clamp it and restart a full interval.
        if(physicalPoint.Count >= getPhysicalLimit() )
        {
            ItemManager.instance.AddItem(ItemID.Physcial, getPhysicalLimit() - physicalPoint.Count );
            remainTime = Recover_Interval;
            
        }

        if(timespan >= 0 )
        {
            if (timespan >= remainTime)
            {
                //经过了一段时间
                timespan -= remainTime;
                // Example: remainTime 100 and timespan 750 give 650 after the subtraction, so
                // 650/300+1 = 3 points are added and remainTime becomes 300-50 = 250.
                ItemManager.instance.AddItem(ItemID.Physcial, timespan / Recover_Interval + 1);
                remainTime = Recover_Interval - timespan % Recover_Interval;
                // Clamp again, since the points just added may pass the cap.
                if (physicalPoint.Count >= getPhysicalLimit() )
                {
                    ItemManager.instance.AddItem(ItemID.Physcial, getPhysicalLimit() - physicalPoint.Count );
                    remainTime = Recover_Interval;
                }
            }
            else
                remainTime -= timespan;
        }
        Last_Change_Time = now;
    }

   

    void physicalFull()
    {
        ItemManager.instance.AddItem(ItemID.Physcial, getPhysicalLimit() - physicalPoint.Count);
        remainTime = Recover_Interval;
        Last_Change_Time = ModelLevelUtil.GetNowTime();

    }

    public void  Save()
    {
        PlayerUtils.Save(Save_Remain, remainTime);
        // The time is stored as a tick string because a long does not fit the int save calls. Read
        // parses it back.
        PlayerUtils.Save(Save_LastChange, Last_Change_Time.Ticks.ToString());
        PlayerUtils.Save(Permanent_Physical, isPermanentPhysical?1:0);
    }
    void  Read()
    {
        physicalPoint = ItemManager.instance.GetItem(ItemID.Physcial);
        if(PlayerUtils.HasKey(Permanent_Physical) )
        {
            int pp =PlayerUtils.GetInt(Permanent_Physical, 0);
            // When the flag is set, Read returns early and loads no timer, because the refresh
            // ignores it.
            if (pp == 1)
            {
                isPermanentPhysical = true;
                return;
            }
            isPermanentPhysical = false;
        }
        else
        {
            isPermanentPhysical = false;
        }
        // If no last-change time was ever saved, start full and save at once.
        if (PlayerUtils.HasKey(Save_LastChange) )
        {
            
            remainTime = PlayerUtils.GetInt(Save_Remain, 0);
            string saveLastTime =PlayerUtils.GetString(Save_LastChange, "");
            Last_Change_Time = new System.DateTime(long.Parse(saveLastTime));
        }
        else
        {
            physicalFull();
            Save();
        }
        // Credits the time passed since the last session.
        changeThePhysicalMessage();
    }

    int getPhysicalLimitUpdate()
    {
        return 0;
    }
}

public class ConstType
{
    public const string LIANG_STAR = "yx_xiaoxingxing";
    public const string AN_STAR = "gq_anxingxing";
    public const string HEI_STAR = "yx_kongxingdi";
    /// <summary>
    /// Unlike the asset-name keys around it, this one is literal display text.
    /// </summary>
    public const string PERMANENT_PHYSICAL = "永久体力";

    public const string WIN_WORLDNAME = "guanqia_txt_success";
    public const string LOSE_WORLDNAME = "guanqia_txt_failed";

    public const string WIN_ICONNAME = "guanqia_dacheng_biaozhi";
    public const string lOSE_ICONNAME = "guanqia_weidacheng_biaozhi";

    public const string WIN_BACNAME = "guanqia_successtitle_bg";
    public const string lOSE_BACNAME = "guanqia_failedtitle_bg";
    

    public const string VIP_LINGQU_NAME = "gq_viplingqutext";
    public const string VIP_YILINGQU_NAME = "gq_vipyilingqutext";

    public const string LevelShow_AnStar = "guanqia_star2";
    public const string LevelShow_Star = "guanqia_star1";

    public const int physical_coin_price = 2500;
    public const int physical_coin_number = 10;

    public const int physical_diamond_price = 70;
}
