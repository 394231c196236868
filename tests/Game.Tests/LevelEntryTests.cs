/*
 * Walks the path from the menu into a level and back, driving everything through panels. It covers
 * opening stages from the level list, the role offer and difficulty card on the start panel, the
 * scene load, stories before a race, and the result screens of normal stages and challenges. It
 * also covers the level bridge reached from the currency bar. Each fact starts a Play, presses
 * buttons by panel path with Play.Press, and runs the engine for fixed seconds so loads and
 * animations finish before the checks. The counts rest on a start of 1000 coins and 20 diamonds.
 * Several facts also check EngineLoop.Errors for exceptions raised along the way.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Entering a stage, offers, the loading screen, stories, the result screen,
// challenges, the difficulty card, the level UI bridge (ModelLevelImp).
public class LevelEntryTests
{
    /// <summary>
    /// Returns the text of the newest alert tip, the last child of AlertTipPanel, or null when no
    /// tip is shown. Tests read it right after the action that raises the tip.
    /// </summary>
    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.childCount == 0 ? null : tips.GetChild(tips.childCount - 1).GetComponentInChildren<UnityEngine.UI.Text>().text;
        }
    }

    /// <summary>
    /// Returns component T of a panel found by name. Callers use it only for panels they expect to
    /// be open.
    /// </summary>
    static T Panel<T>(string name) where T : Component
    {
        return UIManager.instance.GetPanel(name).GetComponent<T>();
    }

    [Fact]
    public void A_tap_on_an_open_stage_shows_its_start_panel_and_start_loads_the_level_behind_the_loading_screen()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GameLevelsPanel.Show();
            // Index 0 of the level list is stage 1, the stage open at a fresh start.
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            DemoStartUI start = Panel<DemoStartUI>(PanelNames.DemoStartPanel);
            Assert.Equal("击杀1个敌人", start.targetText.text);
            Assert.True(start.pushPanel.gameObject.activeSelf);

            Play.Press("DemoStartPanel/Start");
            // 3 s here is enough for the Game scene to become active and the level list to close.
            play.Run(3f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.GameLevelsPanel));
            // the level's opening takes the loading screen away
            Assert.Null(UIManager.instance.GetPanel(PanelNames.LoadGameScenePanel));
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_result_credits_the_round_and_its_stars_then_goes_back_to_the_menu()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            play.Enter().Run(3f);
            GameDataManager.setVal(G_DataType.Coin, 30);
            // A finish with 25 is a win. Coins reach 1380: the 1000 start, the 30 set as the
            // round's coins, and 50, 100 and 200 more.
            ModelLevelManager.instance.GameFinish(25);
            GameResultUI result = GameResultUI.instance;
            Assert.True(result.sucessObj.activeSelf);
            Assert.Equal(1000 + 30 + 50 + 100 + 200, ItemManager.instance.GetItem(ItemID.Coin).Count);
            // Stars appear with the result animation, so they are counted only after 2 s.
            play.Run(2f);
            Assert.Equal(2, result.stars.Count(s => s.gameObject.activeSelf));

            Play.Press("GameResultPanel/Close");
            // Close loads Menu, and 3 s later the main panel is up with no loading screen left.
            play.Run(3f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.LoadGameScenePanel));
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_offer_before_a_stage_sells_its_role_and_the_one_key_offer_maxes_a_role()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GameLevelsPanel.Show();
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            CommonPushPanel offer = Panel<DemoStartUI>(PanelNames.DemoStartPanel).pushPanel;
            Assert.Equal("艾斯", offer.PushDesText.text);
            // 20 + 80 = 100 diamonds. The role offer takes 50, leaving 50, and hides its buy
            // button.
            ItemManager.instance.AddItem(ItemID.Diamond, 80);
            Play.Press("DemoStartPanel/Push/Buy");
            play.Run(1f);
            Assert.Equal(1, ItemManager.instance.GetItem(101).Count);
            Assert.Equal(50, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Assert.False(offer.buyButton.activeSelf);

            // The one-key offer for role 100 takes 10 more diamonds, 50 to 40, and raises the role
            // to RoleManager's maximum level.
            PushOneKeyPanel.Show(100);
            play.Run(1f);
            Play.Press("PushOneKeyPanel/Buy");
            play.Run(1f);
            Assert.Equal(RoleManager.instance.GetRoleMaxLevel(), ItemManager.instance.GetItem(100).Level);
            Assert.Equal(40, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Assert.False(UIManager.instance.GetPanel(PanelNames.PushOneKeyPanel).activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_stage_card_lowers_the_difficulty_only_when_the_purchase_is_paid()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            int bought = 0;
            // bought counts each raise of UI_LevelDegreeBuyEvent, so the test sees the event as
            // well as the stored state.
            GameEventDispatcher.addListener(UI_LevelDegreeBuyEvent.Evt_Tag, (sender, e) => bought++);
            GameLevelsPanel.Show();
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            Button card = Panel<DemoStartUI>(PanelNames.DemoStartPanel).pushPanel.cardPos.GetComponentInChildren<Button>();
            Assert.Equal("关卡难度降低", card.GetComponentInChildren<Text>().text);

            // Without paidForTests the purchase is unpaid: the difficulty stays and no event
            // fires.
            card.onClick.Invoke();
            play.Run(1f);
            Assert.False(ModelLevelManager.instance.IsCurLevelDegreeBuyed());
            Assert.Equal(0, bought);

            // With paidForTests set, the same tap stores the lowered difficulty and raises the
            // event exactly once.
            PaymentManager.instance.paidForTests = true;
            card.onClick.Invoke();
            play.Run(1f);
            Assert.True(ModelLevelManager.instance.IsCurLevelDegreeBuyed());
            Assert.Equal(1, bought);
        }
    }

    // a tap on the story (the panel's confirm, as the remote's OK key gives it)
    static void Tap(Play play)
    {
        // Gives the next story line, or the race, 1 s to come up after the confirm.
        StoryPanel.instance.OnPressedConfirm();
        play.Run(1f);
    }

    [Fact]
    public void A_stage_story_comes_before_its_race_line_by_line_on_taps_and_is_told_once()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // stages 1 and 2 won, as their result screens record them
            ModelLevelManager levels = ModelLevelManager.instance;
            // These two wins open stage 3, index 2 in the list below.
            levels.CurLevelID = 1;
            levels.gameOverAndGetReward(25);
            levels.CurLevelID = 2;
            levels.gameOverAndGetReward(25);
            GameLevelsPanel.Show();
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[2].StartGame();
            Play.Press("DemoStartPanel/Start");
            // The story panel appears only after the Game scene loads. The 600-frame cap keeps a
            // panel that never appears from hanging the test.
            for (int i = 0; i < 600 && StoryPanel.instance == null; i++)
                EngineLoop.Frame();
            play.Run(1f);
            StoryPanel story = StoryPanel.instance;
            Assert.Equal("出发！", story.talkLabel.text);
            Assert.Equal("赛文", story.leftItem.NameLbl.text);
            // The race stays out of Running while a story line is up.
            Assert.NotEqual(GameState.Running, Master.GameState);

            Tap(play);
            Assert.Equal("小心前方的敌人。", story.talkLabel2.text);
            Assert.Equal("艾斯", story.rightItem.NameLbl.text);
            Assert.NotEqual(GameState.Running, Master.GameState);

            // The second tap ends the story: the panel closes and the race runs.
            // IsShowStoryPanelBegin turning false keeps the story from being told again.
            Tap(play);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.StoryPanel));
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(StoryManager.instance.IsShowStoryPanelBegin());
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void A_challenge_won_counts_a_try_and_once_complete_its_rewards_are_claimed_once()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ModelLevelManager levels = ModelLevelManager.instance;
            ItemManager.instance.AddItem(ItemID.GAMETICKET, 2);
            SpecialLevelConfig challenge = levels.GetSpecialMessage(1);
            ChallengePanel.Show(challenge);
            ChallengePanel panel = Panel<ChallengePanel>(PanelNames.ChallengePanel);
            Assert.Equal("艾斯", panel.ModelName.text);
            Assert.Equal(2, panel.ExtraRewards.childCount);
            Play.Press("ChallengePanel/BtnChallenge");
            play.Run(3f);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);

            // A finish with 20 wins the challenge. Its completion count goes to 1 and the day's
            // tries to 0.
            levels.GameFinish(20);
            ChallengeResultPanel result = Panel<ChallengeResultPanel>(PanelNames.ChallengeResultPanel);
            Assert.True(result.SuccessTitel.activeSelf);
            Assert.Equal(1, levels.GetSpeLvCompCount(1));
            Assert.Equal(0, levels.SpecialLvChCount);
            play.Run(8f);
            // After 8 s the slider shows 0.5, which is one completion out of the two at which
            // BtnGet appears below.
            Assert.Equal(0.5f, result.PercentSlider.value);
            Play.Press("ChallengeResultPanel/Close");
            play.Run(3f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);

            // Two completions make the challenge complete, so BtnGet shows on the reopened panel.
            levels.SetSpeLvCompCount(1, 2);
            ChallengePanel.Show(challenge);
            panel = Panel<ChallengePanel>(PanelNames.ChallengePanel);
            Assert.True(panel.BtnGet.activeSelf);
            Play.Press("ChallengePanel/BtnGet");
            // Each Close dismisses one reward panel. By the second, role 101 is owned and diamonds
            // rose from 20 to 30.
            Play.Press("ChallengeRewardPanel/Close");
            Assert.Equal(1, ItemManager.instance.GetItem(101).Count);
            Play.Press("ChallengeRewardPanel/Close");
            Assert.Equal(30, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            // A second BtnGet opens no reward panel, so the rewards are claimed once.
            Play.Press("ChallengePanel/BtnGet");
            Assert.Null(UIManager.instance.GetPanel(PanelNames.ChallengeRewardPanel));
        }
    }

    [Fact]
    public void The_level_bridge_registered_at_boot_answers_the_currency_bar_and_reopens_the_level_list()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // A new GameObject carrying UI_CurrencyPanel is enough to reach the diamond purchase
            // handler, which raises the tip checked next.
            new GameObject("CurrencyBar").AddComponent<UI_CurrencyPanel>().OnClickPurchaseDiamond();
            Assert.Equal("钻石不足", LastTip);
            // ModelLevelImpl is set during boot, so it answers right after Start.
            ModelLevelUIController.ModelLevelImpl.BackModelLevelListAndShow();
            Assert.True(UIManager.instance.GetPanel(PanelNames.GameLevelsPanel).activeSelf);
        }
    }

    [Fact]
    public void A_lost_stage_pays_only_the_rounds_coins_and_its_VIP_extra_stays_behind_VIP()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            play.Enter().Run(3f);
            GameDataManager.setVal(G_DataType.Coin, 30);
            // -1 ends the stage as lost. Only the 30 round coins are paid, 1000 to 1030.
            ModelLevelManager.instance.GameFinish(-1);
            GameResultUI result = GameResultUI.instance;
            Assert.True(result.failObj.activeSelf);
            Assert.Equal(1000 + 30, ItemManager.instance.GetItem(ItemID.Coin).Count);

            Play.Press("GameResultPanel/Vip");
            Assert.True(UIManager.instance.GetPanel(PanelNames.VipShowPanel).activeSelf);
            // Closing after the VIP panel adds nothing, so the coins stay at 1030.
            Play.Press("GameResultPanel/Close");
            Assert.Equal(1000 + 30, ItemManager.instance.GetItem(ItemID.Coin).Count);
        }
    }

    [Fact]
    public void A_challenge_is_refused_when_the_days_tries_are_used()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // With no tries left for the day, the challenge button only raises the tip and the
            // scene stays Menu.
            ModelLevelManager.instance.SpecialLvChCount = 0;
            ChallengePanel.Show(ModelLevelManager.instance.GetSpecialMessage(1));
            Play.Press("ChallengePanel/BtnChallenge");
            Assert.Equal("今日挑战次数已用完", LastTip);
            play.Run(2f);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        }
    }
}
