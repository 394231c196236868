/*
 * Seven-day sign-in panel: the count of claimed days and the last claim time persist through
 * PlayerUtils, and each enable redraws all seven reward slots from them. A reward is claimable
 * when fewer than seven have been claimed and the last claim fell on an earlier calendar day;
 * claiming adds the item, advances the count, stamps the time and redraws.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyLoginPanel : IptvPanel
{
    public UILoginRewardConfig[] rewardConfigs = new UILoginRewardConfig[7];
    public UILoginRewardItem[] rewardItems = new UILoginRewardItem[7];
    public Text TipsLbl;
    public string[] TipsText;
    public Text BtnName;

    public override void OnEnable()
    {
        base.OnEnable();
        RefreshPage();
    }

    void RefreshPage()
    {
        int finishGetIndex = DailyRewardIndex;
        int getAttr = 0;//0为未领取，1为可领取，2为已领取
        for (int i = 0; i < rewardItems.Length; i++)
        {
            // Slots below the claimed count are claimed; the slot at the count is claimable only
            // while today is open; the rest stay locked.
            if (i < finishGetIndex)
            {
                getAttr = 2;
            }
            else if (i == finishGetIndex && CanGetRewardToday() == true)
            {
                getAttr = 1;
            }
            else
            {
                getAttr = 0;
            }
            rewardItems[i].Init(rewardConfigs[i], getAttr);
            rewardItems[i].CreateModel(rewardConfigs[i].itemId);
        }
        BtnName.text = CanGetRewardToday() == true ? LanguageManager.GetString("签 到") : LanguageManager.GetString("已签到");

        if (TipsText.Length > finishGetIndex)
        {
            // Tips use two entries per day: at index 2, a claimable day reads TipsText[4] and a
            // claimed one reads TipsText[3].
            if (CanGetRewardToday() == true)
                TipsLbl.text = LanguageManager.GetString(TipsText[finishGetIndex * 2]);
            else
                TipsLbl.text = LanguageManager.GetString(TipsText[finishGetIndex * 2 - 1]);
        }
    }

    bool CanGetRewardToday()
    {
        DateTime now = LastDailyRewardTime;
        DateTime now2 = DateTime.Now;
        // Indices 0 to 6 cover the seven rewards, so after the seventh claim nothing is claimable
        // again.
        if (this.DailyRewardIndex >= 7)
        {
            return false;
        }
        // Calendar-day check: going from day 365 of one year to day 1 of the next passes through
        // the year comparison.
        if (now.DayOfYear < now2.DayOfYear || now.Year < now2.Year)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.DailyLoginPanel);
    }

    public int DailyRewardIndex
    {
        get
        {
            // Counts claimed days and is also the index of the next reward; it is 0 when never
            // saved.
            return PlayerUtils.GetInt("UIDailyRewardIndex", 0);
        }
        set
        {
            PlayerUtils.Save("UIDailyRewardIndex", value);
        }
    }

    public DateTime LastDailyRewardTime
    {
        get
        {
            // Stored as ticks; the default of DateTime.MinValue makes the first claim always pass
            // the day check.
            string str = PlayerUtils.GetString("UILastDailyRewardTime", DateTime.MinValue.Ticks.ToString());
            return new DateTime(long.Parse(str));
        }
        set
        {
            PlayerUtils.Save("UILastDailyRewardTime", value.Ticks.ToString());
        }
    }

    public void OnGetRewardClick()
    {
        MusicManager.instance.PlayBtnClick();

        // Without internet it turns mobile data on and calls InitSDK by name three seconds later;
        // the claim below runs regardless.
        if (PaymentManager.instance.paymentSdk.isHaveInternet == false)
        {
            PaymentManager.instance.paymentSdk.SetMobileNet(true);
            Invoke("InitSDK", 3);
        }

        if (CanGetRewardToday() == true)
        {
            AldeniaManager.instance.logSender.SendPageLog(false, "七日礼包界面", "领取奖励按钮", "");
            int finishGetIndex = DailyRewardIndex;

            // The reward comes from the config at the claimed count; the cloned item supplies the
            // name and count for the tip.
            Item item = ItemManager.instance.CloneItem(rewardConfigs[DailyRewardIndex].itemId, rewardConfigs[DailyRewardIndex].count);
            ItemManager.instance.AddItem(item.itemId, item.Count);
            UIManager.instance.showMyTips(LanguageManager.GetString("恭喜你获得") + item.Count + LanguageManager.GetString("个") + item.name, true);

            // Count and time are saved before RefreshPage so the redrawn page already shows today
            // as claimed.
            DailyRewardIndex = DailyRewardIndex + 1;
            LastDailyRewardTime = DateTime.Now;

            RefreshPage();
        }
        else
        {
            UIManager.instance.showMyTips(LanguageManager.GetString("今日奖励已领取"), true);
        }
    }
    /// <summary>
    /// Invoked by its string name, so renaming it breaks the delayed call.
    /// </summary>
    private void InitSDK()
    {
        PaymentManager.instance.paymentSdk.InitOperator();
        ButtonText.Init();
    }
}

/// <summary>
/// Serializable so the seven entries can be set in the Inspector; Name is a language key and
/// SpriteName the icon.
/// </summary>
[Serializable]
public class UILoginRewardConfig
{
    public int itemId;
    public int count;
    public string Name;
    public string SpriteName;
}
