/*
 * Each test starts the game, runs a few seconds of simulated time, and works panels through
 * UIManager and Play.Press, reading coins and the tip count through the two properties. Restart is
 * used where a behaviour depends on what an earlier start saved, such as the video flag and the
 * login day. Rules that depend on the date are tested by moving a saved date back one day instead
 * of waiting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu scene: the opening video, the daily login bookkeeping, the seven-day
// check-in, the gift code and the floating tips.
public class MenuTests
{
    static int Coins { get { return ItemManager.instance.GetItem(ItemID.Coin).Count; } }
    /// <summary>
    /// Each tip shown is one child of the alert panel, so the child count is the number of live
    /// tips.
    /// </summary>
    static int Tips { get { return UIManager.instance.AlertTipPanel.transform.childCount; } }

    [Fact]
    public void The_opening_video_plays_on_a_first_run_and_its_end_leads_to_the_main_menu()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            Assert.NotNull(GameObject.Find("CGStartPrefab(Clone)"));
            // Null means the main panel has not been created at all, not merely hidden.
            Assert.Null(UIManager.instance.GetPanel(PanelNames.MainPanel));

            // the video's clip plays to its end, whose event ends it
            Play.RunUntil(() => GameObject.Find("CGStartPrefab(Clone)") == null, 300);
            Assert.Null(GameObject.Find("CGStartPrefab(Clone)"));
            // The flag set at the video's end is what makes the restart below skip the video.
            Assert.True(LTUIInterface.instance.IsCgStartPlay);
            Assert.True(UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);

            play.Restart().Run(3f);
            Assert.Null(GameObject.Find("CGStartPrefab(Clone)"));
            Assert.True(UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_check_in_gives_one_reward_a_day_and_moves_on_to_the_next_day()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            int coins = Coins, diamonds = ItemManager.instance.GetItem(ItemID.Diamond).Count;
            DailyLoginPanel panel = UIManager.instance.ShowPanel(PanelNames.DailyLoginPanel).GetComponent<DailyLoginPanel>();
            // This is the button label before the day's check-in.
            Assert.Equal("签 到", panel.BtnName.text);

            Play.Press("DailyLoginPanel/GetBtn");
            // Day one gives 500 coins and moves the index from 0 to 1.
            Assert.Equal(coins + 500, Coins);
            Assert.Equal(1, panel.DailyRewardIndex);
            Assert.Equal("已签到", panel.BtnName.text);
            Assert.True(panel.rewardItems[0].HasGetObj.activeSelf);

            // twice in a day: refused
            Play.Press("DailyLoginPanel/GetBtn");
            Assert.Equal(coins + 500, Coins);
            Assert.Equal(1, panel.DailyRewardIndex);

            // the next day: the second day's reward
            panel.LastDailyRewardTime = DateTime.Now.AddDays(-1);
            Play.Press("DailyLoginPanel/GetBtn");
            // Day two gives 10 diamonds and moves the index to 2.
            Assert.Equal(diamonds + 10, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Assert.Equal(2, panel.DailyRewardIndex);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Login_bookkeeping_counts_a_new_day_once_and_gives_the_first_lucky_ticket_once()
    {
        // looked at in the boot scene, before the menu scene replaces its objects
        using (Play play = new Play().Start().Run(0.5f))
        {
            Assert.True(LoginManager.instance.isNewDay);
            // The login day is 0 on the first boot and 1 after the same-day restart.
            Assert.Equal(0, LoginManager.instance.m_LogInDay);
            Assert.Equal(1, ItemManager.instance.GetItem(ItemID.First_LuckyTiket).Count);
            Assert.Equal(3, LoginManager.instance.SHOW_IOS_FREEVIDEO_DAILY);

            // the same day again: not new, the counters kept
            LoginManager.instance.SHOW_IOS_FREEVIDEO_DAILY = 1;
            play.Restart().Run(0.5f);
            Assert.False(LoginManager.instance.isNewDay);
            Assert.Equal(1, LoginManager.instance.m_LogInDay);
            Assert.Equal(1, LoginManager.instance.SHOW_IOS_FREEVIDEO_DAILY);

            // the next day: new, the counters reset, no second ticket
            DateTime yesterday = DateTime.Now.AddDays(-1);
            // The saved day is written as year_month_day_count without zero padding, dated
            // yesterday, so the next start sees a new day.
            PlayerPrefs.SetString("LOGIN_DAY", yesterday.Year + "_" + yesterday.Month + "_" + yesterday.Day + "_1");
            play.Restart().Run(0.5f);
            Assert.True(LoginManager.instance.isNewDay);
            Assert.Equal(3, LoginManager.instance.SHOW_IOS_FREEVIDEO_DAILY);
            // The first lucky ticket stays at 1, so it is given only once.
            Assert.Equal(1, ItemManager.instance.GetItem(ItemID.First_LuckyTiket).Count);
        }
    }

    [Fact]
    public void A_gift_code_goes_to_the_server_and_an_empty_code_is_refused()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            GameObject go = UIManager.instance.ShowPanel(PanelNames.InputCodePanel, 300);
            InputCodePanel panel = go.GetComponent<InputCodePanel>();

            // With the code empty, the panel stays open and one tip is shown.
            Play.Press("InputCodePanel/Sure");
            Assert.True(go.activeSelf);
            Assert.Equal(1, Tips);

            panel.inputText.text = "GIFT2024";
            Play.Press("InputCodePanel/Sure");
            // A code that is not empty closes the panel.
            Assert.False(go.activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Tips_stack_up_a_single_tip_clears_the_others_and_each_goes_after_its_time()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            UIManager.instance.showMyTips("one");
            // Running 0.6 s lets the first tip move before the second one comes.
            EngineLoop.Run(0.6f);
            UIManagerExtension.showMyTips(UIManager.instance, "two");
            EngineLoop.Frame(0.01f);
            Assert.Equal(2, Tips);
            Transform first = UIManager.instance.AlertTipPanel.transform.GetChild(0);
            Assert.Equal("one", first.GetComponent<Text>().text);
            // The first tip sits above its StayPos, pushed up by the second.
            Assert.True(first.localPosition.y > first.GetComponent<AlertItem>().StayPos.y);

            // Passing true clears the other tips and shows only this one.
            UIManager.instance.showMyTips("three", true);
            EngineLoop.Frame(0.01f);
            Assert.Equal(1, Tips);
            Assert.Equal("three", UIManager.instance.AlertTipPanel.transform.GetChild(0).GetComponent<Text>().text);

            // 2.5 s is longer than a tip's time, so every tip is gone.
            EngineLoop.Run(2.5f);
            Assert.Equal(0, Tips);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
