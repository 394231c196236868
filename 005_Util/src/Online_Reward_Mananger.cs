/*
 * Runs a daily online-time reward. Rewards come from a config list, and a per-day claim counter
 * and last-claim time are kept in player data under keys built from today's date. A reward becomes
 * claimable once the current tier's minutes have passed since the last claim. Update toggles the
 * effect object each frame to show this, and OnGetReward grants the tier's items and advances the
 * counter. A config-update callback reloads the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class Online_Reward_Mananger : MonoBehaviour {

    public static string Online_Prefix = "OnlineReward";
    public static string Online_Last_Get_Time = "Last_Get_Time";
    public static string Online_Get_Time = "Get_Time";

    public const string File_Name = "Online_Reward_Config";

    public GameObject effect;

    public static Online_Reward_Mananger instance;
    public List<OnlineRewardData> rewardDatas;

    void Awake()
    {
        instance = this;
        rewardDatas = new List<OnlineRewardData>();
        LoadConfig();
    }

    public void LoadConfig() {
        
		List<OnlineRewardData> rewardList = new List<OnlineRewardData>();
        bool isload = FileUtil.loadConfig<List<OnlineRewardData>>(File_Name, ref rewardList,OnCfgUpdateResult);
        rewardDatas.Clear();
        foreach (OnlineRewardData od in rewardList) {
            od.anaylseData();
            rewardDatas.Add(od);
        }
    }

    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == File_Name)
        {
            LoadConfig();
        }
    }

    void Update() {
        RefreshTime();
    }

    public void OnGetReward() {
        if (GetCanGetReward()) {
            PayTools.AddItems(GetReward());
            SetRewardState();
        }
    }

    public void RefreshTime()
    {


        if (GetCanGetReward())
        {
            effect.SetActive(true);
        }
        else {
            effect.SetActive(false);
        }
    }

    public void SetRewardState() {


        // Each day's claim count starts from 0. Every claim increments it and stores the current
        // time as ticks.
        int index = PlayerUtils.GetInt(GetTime(), 0) + 1;

        PlayerUtils.Save(Online_Prefix + getToday() + Online_Get_Time, index);
        PlayerUtils.Save(Online_Prefix + getToday() + Online_Last_Get_Time, System.DateTime.Now.Ticks.ToString());
    }

  

    public List<Item> GetReward(int index = 0)
    {
		// The tier is the next claim number, capped at the last configured tier, so claims beyond
		// the list keep repeating that tier.
		int current = PlayerUtils.GetInt(GetTime(), 0) + 1;
        if (current > rewardDatas.Count) current = rewardDatas.Count;
        return rewardDatas[current - 1].getRewards(index);
    }

    public int GertReardPrice()
    {

        int current = PlayerUtils.GetInt(GetTime(), 0) + 1;
        if (current > rewardDatas.Count) current = rewardDatas.Count;
        return rewardDatas[current - 1].priceID;
    }


    public string GetTimeShow() {

        int distans = GetDistanceTime();

        // Remaining seconds are shown as MM:SS, so 125 gives 02:05. At zero or below, the claim
        // label is shown instead.
        return distans > 0 ? (distans / 60).ToString("D2") + ":" + (distans % 60).ToString("D2") : "领取";
    }

    public bool GetCanGetReward()
    {

        int distans = GetDistanceTime();

        return distans <= 0;

    }


    int GetDistanceTime() {
        int current = PlayerUtils.GetInt(GetTime(), 0) + 1;
        int needTime = current < rewardDatas.Count ? rewardDatas[current - 1].time : rewardDatas[rewardDatas.Count - 1].time;
        string _key = LastGetTime();
        // With no stored claim for today, the last time defaults to DateTime.MinValue ticks.
        // Example: a tier time of 5 and a claim 100 seconds ago leave 5*60-100 = 200 seconds.
        DateTime lastTime = new DateTime(long.Parse(PlayerUtils.GetString(_key, DateTime.MinValue.Ticks + "")));
        int durationSeconds = needTime * 60 - (int)((DateTime.Now - lastTime).TotalSeconds);
        return durationSeconds;
    }



    /// <summary>
    /// Keys include the date, so the counter and claim time start fresh each calendar day.
    /// </summary>
    public static string getToday()
    {
        return DateTime.Now.ToString("yyyyMMdd");
    }


    public static string LastGetTime() {
        return Online_Prefix + getToday() + Online_Last_Get_Time;
    }


    public static string GetTime() {

        return Online_Prefix + getToday() + Online_Get_Time;
    }

}
