/*
 * Plays the beast minigame through KillBeastPanel and KillBeastManager. Red-button presses hit the
 * beast, and the frames after each press show the coin tips and roll the counter. Confirming the
 * chest's reward panel claims the reward. KillAndClaim is the shared path from a live first beast
 * to a claimed reward. Tests then set manager fields such as LastRecoverTime or CycleTimeIndex to
 * step through the refresh cycle without waiting. The daily-visit and one-claim tests rely on
 * manager state surviving play.Restart.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The kill-the-beast minigame: hits drop coins ("+N", the rolling counter), the beast
// dies, its chest gives the reward once, and the next beast comes after the refresh cycle.
public class KillBeastTests
{
    /// <summary>
    /// Reads the item's count fresh from ItemManager on each call.
    /// </summary>
    static int Count(ItemID id) { return ItemManager.instance.GetItem(id).Count; }

    /// <summary>
    /// Reads the rolling counter as a number. The last element of RotateAnis is the highest digit,
    /// so targetNums 3, 0, 7 at indices 0 to 2 give 703.
    /// </summary>
    static int Counter(KillBeastPanel panel)
    {
        int shown = 0;
        for (int i = panel.RotateAnis.Length - 1; i >= 0; i--)
            shown = shown * 10 + panel.RotateAnis[i].targetNum;
        return shown;
    }

    // the first beast killed by the red button, its chest opened and the reward claimed
    static void KillAndClaim(Play play, KillBeastPanel panel)
    {
        // Presses BeastHealth times even when earlier hits already lowered the health. The 0.2 s
        // after each press lets that hit register before the next.
        for (int i = 0; i < KillBeastManager.instance.GetBeastConfig().BeastHealth; i++)
        {
            Play.Press("KillBeastPanel/RedBtn");
            play.Run(0.2f);
        }
        // the beast fades, the chest moves in and its move's end opens it
        play.Run(6.5f);
        Play.Press("BeastRewardPanel/Confirm");
    }

    [Fact]
    public void Hitting_the_beast_drops_coins_then_it_dies_and_its_chest_gives_the_reward()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            KillBeastPanel.Show();
            KillBeastPanel panel = KillBeastPanel.instance;
            KillBeastManager beast = KillBeastManager.instance;
            Assert.Equal("5/5", panel.HealthLabel.text);
            int coins = Count(ItemID.Coin);

            Play.Press("KillBeastPanel/RedBtn");
            // 4 s lets the dropped coins land and the counter finish rolling before the checks.
            play.Run(4f);
            Assert.Equal(4, beast.CurBeastHealth);
            int gained = Count(ItemID.Coin) - coins;
            Assert.InRange(gained, 2, 6);
            var tips = panel.CoinTipsContainer.GetComponentsInChildren<BeastCoinTips>(true);
            // Each tip reads "+N". Stripping the plus signs and summing must equal the coin gain
            // exactly.
            Assert.Equal(gained, tips.Sum(t => int.Parse(t.NumLabel.text.TrimStart('+'))));
            Assert.Equal(Count(ItemID.Coin), Counter(panel));

            coins = Count(ItemID.Coin);
            int diamonds = Count(ItemID.Diamond);
            KillAndClaim(play, panel);
            Assert.Equal(0, beast.CurBeastHealth);
            Assert.True(beast.HasGotCurReward);
            // The bounds are the chest's 500 plus 2 to 6 coins for each of three hits, so 506 to
            // 518.
            Assert.InRange(Count(ItemID.Coin) - coins, 500 + 2 * 3, 500 + 6 * 3);
            Assert.Equal(diamonds + 10, Count(ItemID.Diamond));
            play.Run(0.1f);
            Assert.True(panel.QuestionLab.activeSelf);
            // Right after the first claim the next beast is about two hours away, so the timer
            // reads 01:59:xx.
            Assert.StartsWith("01:59:", panel.MidTimeLab.text);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_next_beast_comes_after_the_refresh_cycle_which_grows_with_each_claim()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            KillBeastManager beast = KillBeastManager.instance;
            // The refresh cycle is zero before any claim.
            Assert.Equal(0, beast.GetRefreshCycleTime());
            KillBeastPanel.Show();
            KillAndClaim(play, KillBeastPanel.instance);
            // After one claim the cycle is 2 h in milliseconds, 7,200,000.
            Assert.Equal(2 * 3600 * 1000, beast.GetRefreshCycleTime());

            // reopened within the cycle: still the dead beast, the next one counting down
            KillBeastPanel.Hide();
            // One hour into the two-hour cycle leaves 59 minutes and some seconds, hence the
            // 00:59:5 prefix.
            beast.LastRecoverTime = DateTime.Now.AddHours(-1);
            KillBeastPanel.Show();
            play.Run(0.1f);
            Assert.Equal(0, beast.CurBeastIndex);
            Assert.True(KillBeastPanel.instance.QuestionLab.activeSelf);
            Assert.StartsWith("00:59:5", KillBeastPanel.instance.MidTimeLab.text);

            // reopened after the cycle: the next beast
            KillBeastPanel.Hide();
            // 2 h 1 s back is just past the cycle, so Show moves to index 1, whose health is 10.
            beast.LastRecoverTime = DateTime.Now.AddHours(-2).AddSeconds(-1);
            KillBeastPanel.Show();
            Assert.Equal(1, beast.CurBeastIndex);
            Assert.Equal("10/10", KillBeastPanel.instance.HealthLabel.text);
            Assert.False(beast.HasGotCurReward);

            // the cycle stops growing at the last one; the beasts start again after the last
            beast.CycleTimeIndex = 9;
            // 8 h in milliseconds is 28,800,000.
            Assert.Equal(8 * 3600 * 1000, beast.GetRefreshCycleTime());
            beast.CurBeastIndex = 3;
            Assert.Equal(0, beast.CurBeastIndex);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Only_the_first_visit_of_a_day_counts_as_new()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            KillBeastManager beast = KillBeastManager.instance;
            // The check is true until the panel is first shown that day, and Show records the
            // visit.
            Assert.True(beast.IsFirstEnterBeastToday());
            KillBeastPanel.Show();
            Assert.False(beast.IsFirstEnterBeastToday());

            play.Restart().Run(3f);
            // The recorded visit survives a restart. Setting LastEnterBeastGame back one day makes
            // the check true again.
            Assert.False(KillBeastManager.instance.IsFirstEnterBeastToday());
            KillBeastManager.instance.LastEnterBeastGame = DateTime.Now.AddDays(-1);
            Assert.True(KillBeastManager.instance.IsFirstEnterBeastToday());
        }
    }

    [Fact]
    public void A_claimed_reward_is_not_given_again_nor_can_the_dead_beast_be_hit()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            KillBeastPanel.Show();
            KillAndClaim(play, KillBeastPanel.instance);
            // Runs 4 s so the claim settles before the coin count is taken and the game restarts.
            play.Run(4f);
            int coins = Count(ItemID.Coin);

            play.Restart().Run(3f);
            KillBeastPanel.Show();
            KillBeastPanel panel = KillBeastPanel.instance;
            // A hit on the already dead beast after the restart must leave health 0, open no
            // reward panel and give no coins.
            Play.Press("KillBeastPanel/RedBtn");
            play.Run(4f);
            Assert.Equal(0, KillBeastManager.instance.CurBeastHealth);
            Assert.False(panel.TopText.gameObject.activeSelf);
            Assert.True(panel.QuestionLab.activeSelf);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.BeastRewardPanel));
            Assert.Equal(coins, Count(ItemID.Coin));
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
