/*
 * Each test boots a fresh Play and runs it for two seconds so that boot-time loading has finished.
 * It then calls ModelLevelManager, PhysicalSystem, Online_Reward_Mananger, GameLevelsPanel or
 * UIPushManager directly and checks what they answer. The tests share nothing except the
 * singletons that boot creates, so their numbers assume a first run with saved data empty except
 * for the starting 1000 coins. One test restarts the Play to show that stars and progress come
 * back from saved data.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Stages (005): the campaign loaded at boot, unlocking by tickets, entering, results,
// special levels, stamina, stories and the online reward; the level list and offers.
public class StageTests
{
    [Fact]
    public void The_boot_loads_the_stages_in_chapters_and_tickets_open_them()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ModelLevelManager levels = ModelLevelManager.instance;
            Assert.Equal(10, levels.getLevelNumber());
            Assert.Equal(2, levels.GetBigLevelCount());
            Assert.Equal(5, levels.GetChapterLevelNumber(2));
            // Stage 5 reports chapter 1 and stage 6 reports chapter 2. With 10 stages and 5 of
            // them in chapter two, the boundary falls between stages 5 and 6.
            levels.CurLevelID = 5;
            Assert.Equal(1, levels.GetNowChapter());
            levels.CurLevelID = 6;
            Assert.Equal(2, levels.GetNowChapter());

            // With no tickets only stage 1 can be challenged. Three tickets move the next
            // challenge to stage 3 and leave exactly three stages marked isOpen.
            Assert.Equal(1, levels.getNextChanllegeLevel());
            ItemManager.instance.AddItem(ItemID.GAMETICKET, 3);
            Assert.Equal(3, levels.getNextChanllegeLevel());
            Assert.Equal(3, levels.getAllLevelMessage().Count(m => m.isOpen));
        }
    }

    [Fact]
    public void A_stage_after_the_next_one_to_challenge_is_refused()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ModelLevelManager levels = ModelLevelManager.instance;
            levels.CurLevelID = 2;
            // At a fresh boot stage 2 lies past the next stage to challenge (1), so enterGame
            // answers Locked. Stage 1 is accepted, and its id is written under SCENE_TEST.
            Assert.Equal(EnterGameResult.Locked, levels.enterGame());
            levels.CurLevelID = 1;
            Assert.Equal(EnterGameResult.OK, levels.enterGame());
            Assert.Equal(1, GameDataManager.getVali(G_DataType.SCENE_TEST));
        }
    }

    [Fact]
    public void A_win_pays_its_stars_and_opens_the_next_stage_and_a_loss_pays_nothing()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ModelLevelManager levels = ModelLevelManager.instance;
            levels.CurLevelID = 1;
            GameOverMessage win = levels.gameOverAndGetReward(1);
            Assert.Equal(3, win.starNumber);
            // The expected coins are kept as their parts: the starting 1000 plus 50, 100 and 200,
            // which makes 1350 after the win.
            Assert.Equal(1000 + 50 + 100 + 200, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.Equal(3, levels.getLevelStarNumer(1));
            Assert.Equal(2, levels.getNextChanllegeLevel());
            Assert.Equal(1, ItemManager.instance.GetItem(ItemID.GAMETICKET).Count);

            levels.CurLevelID = 2;
            // A result of -1 counts as a loss. It earns no stars and no rewards and leaves the
            // next challenge at 2, and challengeFailed(2) reports one more completion needed.
            GameOverMessage loss = levels.gameOverAndGetReward(-1);
            Assert.Equal(0, loss.starNumber);
            Assert.Empty(loss.rewardItems);
            Assert.Equal(2, levels.getNextChanllegeLevel());
            Assert.Equal(1, levels.challengeFailed(2).remainNeedToComplete);

            // After the restart the instances are rebuilt from saved data, so the three stars and
            // the next challenge at 2 must survive it.
            play.Restart().Run(2f);
            Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(1));
            Assert.Equal(2, ModelLevelManager.instance.getNextChanllegeLevel());
        }
    }

    [Fact]
    public void Special_levels_have_one_try_a_day_and_their_rewards()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ModelLevelManager levels = ModelLevelManager.instance;
            Assert.Equal(1, levels.SpecialLvChCount);
            // The setter writes the count through, so after one try the day's count reads 0.
            levels.SpecialLvChCount -= 1;
            Assert.Equal(0, levels.SpecialLvChCount);
            Assert.Equal(2, levels.GetSpecialMessage(2).GetExtraRewards().Count);
            // No special level 9 is configured, so the lookup returns null and does not throw.
            Assert.Null(levels.GetSpecialMessage(9));
            Assert.Equal(0, levels.GetSpeLvState(1));
            levels.SetSpeLvState(1);
            Assert.Equal(1, levels.GetSpeLvState(1));
        }
    }

    [Fact]
    public void Stamina_starts_full_is_spent_returned_and_regenerates_with_time()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PhysicalSystem stamina = PhysicalSystem.instance;
            Assert.Equal(100, stamina.getPhysicalPoint());
            // Buying 10 stamina while already at 100 still returns true, but the points stay at
            // 100.
            Assert.True(ModelLevelManager.instance.buyPhysical(10));
            Assert.Equal(100, stamina.getPhysicalPoint());
            Assert.True(stamina.costPhysicalPoint(5));
            // A cost larger than the points held returns false and takes nothing, so 95 remains.
            Assert.False(stamina.costPhysicalPoint(500));
            Assert.Equal(95, stamina.getPhysicalPoint());
            // Returning 5 for a failed run brings the points back to 100, and spending 10 then
            // leaves 90.
            stamina.returnPhysicalForFailed(5);
            Assert.True(stamina.costPhysicalPoint(10));
            Assert.Equal(90, stamina.getPhysicalPoint());

            // ten minutes away: two points at one every 300 s
            PlayerUtils.Save("Physical_RemainTime", 300);
            PlayerUtils.Save("Physical_LastChangeTime", ModelLevelUtil.GetNowTime().AddSeconds(-601).Ticks.ToString());
            // The private static _instance is cleared so the next PhysicalSystem.instance is built
            // anew from the two saved values.
            typeof(PhysicalSystem).GetField("_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
            Assert.Equal(92, PhysicalSystem.instance.getPhysicalPoint());
            // 601 seconds at one point per 300 gives 2 points (90 to 92) with 1 second into the
            // next interval, so 300 - 1 = 299 seconds remain.
            Assert.Equal(299, PhysicalSystem.instance.getPhysicalRecoverRemainTime());
            Assert.False(PhysicalSystem.instance.isPermanent());
        }
    }

    [Fact]
    public void The_online_reward_is_claimed_once_its_time_has_passed()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            Online_Reward_Mananger online = Online_Reward_Mananger.instance;
            // Three seconds after boot the first online reward can already be claimed, and its
            // first item counts 100.
            Assert.True(online.GetCanGetReward());
            Assert.Equal(100, online.GetReward()[0].Count);
            online.SetRewardState();
            Assert.False(online.GetCanGetReward());
            Assert.StartsWith("1", online.GetTimeShow());

            // Setting the last claim 11 minutes back makes the next reward claimable, and its
            // first item counts 5.
            PlayerUtils.Save(Online_Reward_Mananger.LastGetTime(), DateTime.Now.AddMinutes(-11).Ticks.ToString());
            Assert.True(online.GetCanGetReward());
            Assert.Equal(5, online.GetReward()[0].Count);
        }
    }

    [Fact]
    public void The_level_list_shows_the_open_stages_and_refuses_a_locked_one()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GameLevelsPanel.Show();
            LevelItem[] items = GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>();
            // A fresh boot lists four level items: the first is open and the second shows its
            // lock.
            Assert.Equal(4, items.Length);
            Assert.False(items[0].closeObj.activeSelf);
            Assert.True(items[1].closeObj.activeSelf);

            // Starting the locked item still sets CurLevelID to 2, but the start panel does not
            // open.
            items[1].StartGame();
            Assert.Equal(2, ModelLevelManager.instance.CurLevelID);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.DemoStartPanel));
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_offer_before_a_stage_is_the_configured_role()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // Stage 1 with argument 0 offers the role with item id 101, while stage 5 has no offer
            // configured.
            PushMessage before = UIPushManager.instance.GetPushMessage(1, 0);
            Assert.Equal(PushMessageType.Role, before.pushType);
            Assert.Equal(101, before.itemIdOrDegree);
            Assert.Null(UIPushManager.instance.GetPushMessage(5, 0));
        }
    }
}
