/*
 * Each test starts a game, sets PaymentManager.paidForTests so that OnUpgradeVip can succeed,
 * advances one engine frame and then reads VipManager's state. Expiry is forced by rewriting the
 * saved creation time before a restart, and the lost-stage check compares the coin count before
 * and after the result panel closes.
 */
using System;
using UnityEngine;
using Xunit;

// VIP membership: bought through payment, expiring after its days, a daily reward once a
// day, free revives and buffs.
public class VipTests
{
    [Fact]
    public void A_paid_VIP_gives_its_buffs_revives_and_one_daily_reward()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            VipManager vip = VipManager.instance;
            // With no payment flagged, the upgrade call leaves the level at 0.
            vip.OnUpgradeVip();
            EngineLoop.Frame();
            Assert.Equal(0, vip.getVipLevel());

            // The same call now succeeds: tier 1, 30 days left and one of item 101.
            PaymentManager.instance.paidForTests = true;
            vip.OnUpgradeVip();
            EngineLoop.Frame();
            Assert.Equal(1, vip.getVipLevel());
            Assert.Equal(30, vip.getVipRemainTime());
            Assert.Equal(1, ItemManager.instance.GetItem(101).Count);
            Assert.Equal("10", vip.getBuffCoinAdd());
            Assert.Equal("5", vip.getBuffPropTimeAdd());
            Assert.True(vip.CanVipResurrectToday());

            Assert.True(vip.isTodayCanGetDailyReward());
            // Claiming once flips the daily check to false; the totals checked afterwards are 1500
            // coins and 30 diamonds.
            vip.getDailyReward();
            Assert.False(vip.isTodayCanGetDailyReward());
            Assert.Equal(1500, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.Equal(30, ItemManager.instance.GetItem(ItemID.Diamond).Count);
        }
    }

    [Fact]
    public void A_VIP_bought_more_days_ago_than_its_tier_lasts_has_expired_at_the_next_start()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            PaymentManager.instance.paidForTests = true;
            VipManager.instance.OnUpgradeVip();
            EngineLoop.Frame();
            // The creation time is saved as DateTime ticks in a string; 31 days back is one past
            // the 30-day tier.
            PlayerUtils.Save("Create_Vip_Time", VipHelp.getToday().AddDays(-31).Ticks.ToString());

            play.Restart().Run(1f);
            Assert.Equal(0, VipManager.instance.getVipLevel());
            Assert.Equal("0", VipManager.instance.getBuffCoinAdd());
        }
    }

    [Fact]
    public void A_VIP_who_loses_a_stage_gets_no_VIP_reward_when_the_result_closes()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PaymentManager.instance.paidForTests = true;
            VipManager.instance.OnUpgradeVip();
            EngineLoop.Frame();
            // stage 1 run with no monster shot: no star
            Play.StartFromMap(1);
            Play.RunUntil(Play.ResultShown, 1200);
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            // Read once the fail screen shows, so only the close's effect on coins is compared.
            int coins = ItemManager.instance.GetItem(ItemID.Coin).Count;
            Play.Press("GameResultPanel/Close");
            Assert.Equal(coins, ItemManager.instance.GetItem(ItemID.Coin).Count);
        }
    }
}
