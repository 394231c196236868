/*
 * Tracks whether the game is started on a new calendar day and keeps a few per-day counters in
 * player storage. In Initialize, GetLogInDay first compares the stored date with today and resets
 * the daily values on a new day. SaveLogInDay then overwrites the stored date, so these two calls
 * must stay in that order. The instance is created lazily on a new GameObject the first time it is
 * requested.
 */
using UnityEngine;


/// <summary>
/// 登录管理器
/// </summary>
public class LoginManager : MonoBehaviour
{
    public bool isNewDay = false;

    private static LoginManager _instance;
    public static LoginManager instance
    {
        get
        {
            // Creates a GameObject named LoginManager on first access, so instance is never null
            // when read.
            if (_instance == null)
            {
                GameObject go = new GameObject("LoginManager");
                _instance = go.AddComponent<LoginManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 受否弹出今日首冲提示
    /// </summary>
    public int m_LogInDay = 0;//0是首日第一天 1是非新用户

    /// <summary>
    ///  今日冲鸽子次数 用于控制是否出现加成提示
    /// </summary>
    public int m_TodayPoundTimes
    {
        get { return PlayerUtils.GetInt("TODAY_POUND_TIMES", 0); }
        set
        {
            // Writes only when the value changes.
            if (PlayerUtils.GetInt("TODAY_POUND_TIMES", 0) == value)
                return;
            PlayerUtils.Save("TODAY_POUND_TIMES",value);
        }
    }

    /// <summary>
    /// 当天IOS freevideo 第几种展示
    /// </summary>
    public int SHOW_IOS_FREEVIDEO_DAILY
    {
        get { return PlayerUtils.GetInt("SHOW_IOS_FREEVIDEO_DAILY_TIME", 0); }
        set
        {
            // Writes only when the value changes.
            if (PlayerUtils.GetInt("SHOW_IOS_FREEVIDEO_DAILY_TIME", 0) == value)
                return;
            PlayerUtils.Save("SHOW_IOS_FREEVIDEO_DAILY_TIME", value);
        }
    }

    void Awake()
    {
    }

    public void Initialize()
    {
        m_LogInDay = GetLogInDay();

        SaveLogInDay();
        FirstStartGame();
        if (m_LogInDay == 0 && m_TodayPoundTimes > 1)
        {
        }

    }

    private void FirstStartGame()
    {
        // The GIVE_LOTTERYTICKET flag makes this grant happen once while PlayerPrefs keeps it: the
        // ticket is added and the flag is set to 1.
        if (PlayerPrefs.GetInt("GIVE_LOTTERYTICKET", 0) == 0)
        {
            ItemManager.instance.AddItem(ItemID.First_LuckyTiket, 1);
            PlayerPrefs.SetInt("GIVE_LOTTERYTICKET", 1);
        }
    }

    /// <summary>
    /// 记录登陆日期
    /// </summary>
    public void SaveLogInDay()
    {
        // 获取当前登录日期，格式：2014_12_31
        System.DateTime now = System.DateTime.Now;
        // Stored as year_month_day_flag with no zero padding; GetLogInDay reads back only the
        // first three fields.
        string logday = now.Year + "_" + now.Month + "_" + now.Day + "_" + m_LogInDay;
        PlayerPrefs.SetString("LOGIN_DAY", logday);
    }

    private int GetLogInDay()
    {
        string value = PlayerPrefs.GetString("LOGIN_DAY", "");

        if (string.IsNullOrEmpty(value))
        {
            m_TodayPoundTimes = 0;
            OnNewDay();
            return 0; // 首日第一天
        }

        // int.Parse throws if a stored field is not a number.
        string[] arr = value.Split('_');

        // 获取日期差值
        int lastyear = int.Parse(arr[0]);
        int lastmonth = int.Parse(arr[1]);
        int lastday = int.Parse(arr[2]);
        System.DateTime now = System.DateTime.Now;

        // notLater is true when today is the stored date or earlier, which includes a clock set
        // back; both cases return 1. Only a strictly later date triggers the new-day reset.
        bool notLater = now.Year < lastyear
            || (now.Year == lastyear && (now.Month < lastmonth || (now.Month == lastmonth && now.Day <= lastday)));

        if (!notLater)
        {
            m_TodayPoundTimes = 0;
            OnNewDay();
            return 0;
        }
        else
        {
            isNewDay = false;
            return 1;  //非新用户
        }
    }

    /// <summary>
    /// 新的一天的时候 设置对应的Player
    /// </summary>
    private void OnNewDay()
    {
        isNewDay = true;
        PlayerUtils.Save("IOS_FREEVIDEO_DAILY", 0);
        PlayerUtils.Save("_currentOpenWingsGiftUICount", 0);
        PlayerUtils.Save("_currentResurrectionGiftCount", 0);
        PlayerUtils.Save("_freeDoubleShootGiftCount", 0);
        // Unlike the other counters, this one is set to 3 rather than 0 on a new day.
        PlayerUtils.Save("SHOW_IOS_FREEVIDEO_DAILY_TIME", 3);
    }
}
