/*
 * Keeps the beast-fight configuration and the player's saved progress for it. Awake publishes the
 * component as the static instance and loads the config list. Every progress property reads and
 * writes a PlayerUtils key directly, so nothing is cached here. The saved CurBeastIndex maps to
 * the config whose BeastId is one higher. Coin tips pass through to whichever BeastInterface was
 * registered with SetBeastInf.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class KillBeastManager : MonoBehaviour
{
    public static KillBeastManager instance;

    /// <summary>
    /// 怪物配置
    /// </summary>
    private List<KillBeastConfig> beastConfigs;

    [HowinInspectorLabel("刷新时间(小时)")]
    public float[] RefreshTimeHour;

    private BeastInterface beastInf;

    private void Awake()
    {
        instance = this;
        initialize();
    }

    private void initialize()
    {
        // loadCfgCallback reruns initialize when it reports this config name, so rewards are
        // parsed again on whatever list beastConfigs then holds.
        FileUtil.loadConfig<List<KillBeastConfig>>("KillBeastConfig", ref beastConfigs, loadCfgCallback);
        foreach (var item in beastConfigs)
        {
            item.ParseData();
        }
    }

    private void loadCfgCallback(string name)
    {
        if (name == "KillBeastConfig")
        {
            initialize();
        }
    }

    public void SetBeastInf(BeastInterface inf)
    {
        beastInf = inf;
    }

    /// <summary>
    /// 当前第几只怪物
    /// </summary>
    public int CurBeastIndex
    {
        get { return PlayerUtils.GetInt("CurBeastIndex", 0); }
        set
        {
            // Out-of-range indexes wrap to 0. With 5 configs, setting 5 saves 0, which restarts at
            // the first beast.
            int index = value < beastConfigs.Count ? value : 0;
            PlayerUtils.Save("CurBeastIndex", index);
        }
    }

    #region 血量获取刷新相关

    /// <summary>
    /// 当前怪的血量
    /// </summary>
    public int CurBeastHealth
    {
        get
        {
            // Until a value is saved, health reads as the current config's full BeastHealth.
            return PlayerUtils.GetInt("CurBeastHealth", GetBeastConfig().BeastHealth);
        }
        set
        {
            PlayerUtils.Save("CurBeastHealth", value);
        }
    }

    /// <summary>
    /// 上一次刷新血量的时间
    /// </summary>
    public DateTime LastRecoverTime
    {
        get
        {
            // The time is stored as DateTime.ToString text and parsed back. When nothing is saved,
            // the current time is returned.
            string dateStr = PlayerUtils.GetString("LastRecoverTime", DateTime.Now.ToString());
            return DateTime.Parse(dateStr);
        }
        set
        {
            string _timeStr = value.ToString();
            PlayerUtils.Save("LastRecoverTime", _timeStr);
        }
    }

    /// <summary>
    /// 刷新时间周期索引[0——N]
    /// </summary>
    public int CycleTimeIndex
    {
        // -1 means no cycle has been chosen yet, and GetRefreshCycleTime turns it into 0.
        get { return PlayerUtils.GetInt("RefreshCycleTimeIndex", -1); }
        set
        {
            var index = value;
            // Indexes past the end clamp to the last entry, so the last interval repeats.
            if (index >= RefreshTimeHour.Length)
            {
                index = RefreshTimeHour.Length - 1;
            }
            PlayerUtils.Save("RefreshCycleTimeIndex", index);
        }
    }

    /// <summary>
    /// 领取当前怪物的奖励
    /// </summary>
    public bool HasGotCurReward
    {
        get
        { return PlayerUtils.GetInt("HasGotCurReward", 0) > 0; }
        set
        {
            if (value)
            {
                PlayerUtils.Save("HasGotCurReward", 1);
            }
            else
            {
                PlayerUtils.Save("HasGotCurReward", 0);
            }
        }
    }

    /// <summary>
    /// 开始刷新时间的计数
    /// </summary>
    public bool StartRefreshTimeCount
    {
        get
        {
            return PlayerUtils.GetInt("StartRefreshTimeCount", 0) > 0;
        }
        set
        {
            if (value)
            {
                PlayerUtils.Save("StartRefreshTimeCount", 1);
            }
            else
            {
                PlayerUtils.Save("StartRefreshTimeCount", 0);
            }
        }
    }

    /// <summary>
    /// 是否走完了打怪的引导
    /// </summary>
    public bool BeastTutorialEnd
    {
        get
        {
            return PlayerUtils.GetInt("BeastTutorialEnd", 0) > 0;
        }
        set
        {
            // Any assignment, true or false, stores 1, so once set the getter stays true.
            PlayerUtils.Save("BeastTutorialEnd", 1);
        }
    }

    /// <summary>
    /// 是否显示打怪兽的提示
    /// </summary>
    public bool ShowEnterTips
    {
        get
        {
            return PlayerUtils.GetInt("ShowEnterTips", 0) == 0;
        }
        set
        {
            // Any assignment stores 1, which turns the getter false from then on.
            PlayerUtils.Save("ShowEnterTips", 1);
        }
    }

    #endregion

    /// <summary>
    /// 获取当前打怪兽的配置
    /// </summary>
    public KillBeastConfig GetBeastConfig()
    {
        // Config ids are 1-based, so index 0 finds BeastId 1. The method returns null if no id
        // matches.
        int BeastIndex = CurBeastIndex + 1;
        foreach (KillBeastConfig config in beastConfigs)
        {
            if (config.BeastId == BeastIndex)
            {
                return config;
            }
        }
        return null;
    }

    public KillBeastConfig GetNextBeastConfig()
    {
        int BeastIndex = CurBeastIndex + 1;
        // The next id wraps. With 5 configs, index 4 gives 5, which wraps to 0 and finds BeastId
        // 1. Index 1 finds BeastId 3.
        BeastIndex = BeastIndex < beastConfigs.Count ? BeastIndex : 0;
        foreach (KillBeastConfig config in beastConfigs)
        {
            if (config.BeastId == BeastIndex + 1)
            {
                return config;
            }
        }
        return null;
    }

    /// <summary>
    /// Converts the current cycle's hours to milliseconds, e.g. 2 hours becomes 2·3600·1000 =
    /// 7,200,000. Index -1 gives 0, and indexes past the end use the last entry.
    /// </summary>
    public int GetRefreshCycleTime()
    {
        int index = CycleTimeIndex;
        if (index >= RefreshTimeHour.Length)
        {
            index = RefreshTimeHour.Length - 1;
        }

        float result;
        if (index != -1)
        {
            float cache = RefreshTimeHour[index];
            result = cache * 60 * 60 * 1000;
        }
        else
        {
            result = 0;
        }
        return (int)result;
    }

    /// <summary>
    /// 今日首次玩该玩法
    /// </summary>
    public bool IsFirstEnterBeastToday()
    {
        DateTime _time = LastEnterBeastGame;
        DateTime _nowTime = System.DateTime.Now;

        //同一天
        if (_nowTime.Year <= _time.Year && _nowTime.Month <= _time.Month && _nowTime.Day <= _time.Day)
        {
            return false;
        }
        return true;
    }

    public DateTime LastEnterBeastGame
    {
        get
        {
            // The date is stored as a short date string, so only the day is kept. The default is
            // DateTime.MinValue.
            string _time = PlayerUtils.GetString("LastEnterBeastGame", DateTime.MinValue.ToShortDateString());
            DateTime _timeFormat = DateTime.Parse(_time);
            return _timeFormat;
        }
        set
        {
            PlayerUtils.Save("LastEnterBeastGame", value.ToShortDateString());
        }
    }

    public void ShowCoinNumTips(int num, Vector3 fromPos)
    {
        // Requires a receiver registered earlier through SetBeastInf.
        beastInf.ShowCoinNumTips(num, fromPos);
    }

    /// <summary>
    /// Editor menu action that writes five sample configs to the KillBeastConfig file, with ids
    /// 1–5, 20 health and the same reward string.
    /// </summary>
    [ContextMenu("创建打怪兽配置文件")]
    public void CreateCfg()
    {
        List<KillBeastConfig> _randomCfg = new List<KillBeastConfig>();
        for (int i = 0; i < 5; i++)
        {
            KillBeastConfig _newCfg = new KillBeastConfig();
            _newCfg.BeastId = i + 1;
            _newCfg.BeastName = "怪物名称" + (i + 1);
            _newCfg.BeastIcon = "怪物图片";
            _newCfg.BeastHurtIcon = "怪物受伤图片";
            _newCfg.BeastHealth = 20;
            _newCfg.BeastQuality = "S";

            _newCfg.KillReward = "1_60,2_500,20_2";
            _randomCfg.Add(_newCfg);
        }

        FileUtil.writeConfigToFile("KillBeastConfig", _randomCfg);
    }
}
