using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Chronos;
using Xunit;
using static Play;

// The loop of a level from the start: the race with its HUD, pause and resume,
// the level's end through the reward box to the result screen, and back to the menu.
public class LevelLoopTests
{
    // the level map → stage 1 → the race, and the HUD's content up (4 s after the opening); a
    // player past the first run's tutorial, which holds the skills and the goal back
    static Play Race()
    {
        Play play = new Play().Start().Run(2f);
        PlayerPrefs.SetInt("IsTutorial", 0);
        play.Enter();
        RunUntil(Racing);
        play.Run(4.5f);
        return play;
    }


    [Fact]
    public void The_HUD_shows_the_goal_the_hearts_and_the_skills_cooldowns_and_offers_the_robot_for_its_price()
    {
        using (Play play = Race())
        {
            GameRunUI hud = GameRunUI.instance;
            Assert.True(hud.transform.GetChild(0).gameObject.activeSelf);
            Assert.Equal("击杀1个敌人", hud.TaskDescription.text);

            // a hit down to 4 health: one heart of 3 points left
            Healthy healthy = PlayerControl.Instance.character.healthy;
            healthy.OnHurt(healthy.HealthyValue - 4, 1f, PlayerControl.Instance);
            Assert.Equal(new[] { true, false, false }, hud.RoleHp.Select(h => h.gameObject.activeSelf));

            // a boss's hit shows its bar; a shooting stretch shows the crosshair
            LTUIInterface.instance.SetBossHealth(40f, 100f, BossType.Boss1);
            Assert.True(hud.BossHealthObj.activeSelf);
            Assert.Equal("40 / 100", hud.BossHealthLbl.text);
            LTUIInterface.instance.SetIsShowCross(true);
            Assert.True(hud.cross.activeSelf);

            // the weapon's skill fires and cools down
            hud.UseWeaponSkill();
            Assert.True(hud.WeaponSCItem.IsCd());
            Assert.True(SkillManager.Instance.isWeaponSkilling);

            // no robot: the race pauses for the robot's offer at its price; unpaid, closing resumes
            hud.UseCallRobotSkill();
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.True(Shown(PanelNames.RobotGiftPanel));
            RobotGiftPanel robot = UIManager.instance.GetPanel(PanelNames.RobotGiftPanel).GetComponent<RobotGiftPanel>();
            Assert.StartsWith("6", robot.BuyPrice.priceLabel.text);
            Press("RobotGiftPanel/Confirm");
            Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Road).Count);
            Press("RobotGiftPanel/Close");
            Assert.Equal(GameState.Running, Master.GameState);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void Pause_stops_the_race_resume_counts_down_and_the_menu_button_goes_back_to_the_menu()
    {
        using (Play play = Race())
        {
            Press("GameRunPanel/Content/Pause");
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.True(Shown(PanelNames.GamePausePanel));
            Assert.True(Singleton<Timekeeper>.instance.Clock("Root").paused);
            Vector3 at = PlayerControl.Instance.transform.position;
            play.Run(1f);
            Assert.Equal(at, PlayerControl.Instance.transform.position);

            Press("GamePausePanel/Continue");
            Assert.False(Shown(PanelNames.GamePausePanel));
            play.Run(2f);
            Assert.Equal(GameState.Pause, Master.GameState);
            RunUntil(() => Master.GameState == GameState.Running);
            Assert.False(Singleton<Timekeeper>.instance.Clock("Root").paused);
            play.Run(0.5f);
            Assert.True(PlayerControl.Instance.transform.position.z > at.z + 2f);

            Press("GameRunPanel/Content/Pause");
            Press("GamePausePanel/Menu");
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && Shown(PanelNames.MainPanel));
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_end_of_the_road_goes_through_the_reward_box_to_the_result_and_back_to_the_menu()
    {
        using (Play play = Race())
        {
            // a coin on the road ahead is picked up; a kill reaches the stars (1#1#1)
            Transform player = PlayerControl.Instance.transform;
            GameObject coin = SpawnManager.Instance.GetSpawnObjectByPrefab(SpawnManager.Instance.pickups[0]);
            coin.SetActive(true);
            coin.transform.position = player.position + player.forward * 1.5f;
            play.Run(1f);
            Assert.Equal(1, GameDataManager.getVali(G_DataType.Coin));
            GameDataManager.setVal(G_DataType.KillMonsterNum, 1);
            int coins = ItemManager.instance.GetItem(ItemID.COIN).Count;

            // the end trigger: the finish, then the reward box moves in while the game runs; on
            // level 1 it waits for the tutorial's tap, and the result follows once it is in
            RunUntil(() => Master.GameState == GameState.LevelComplete);
            RunUntil(() => GameObject.FindObjectOfType<LevelRewardBoxControl>() != null);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(Shown(PanelNames.GameResultPanel));
            RunUntil(() => Shown(PanelNames.GameResultPanel));
            Assert.Equal(GameState.LevelComplete, Master.GameState);

            // the coin picked up, the level's reward (50) and the stars' (100, 200)
            Assert.Equal(coins + 1 + 50 + 300, ItemManager.instance.GetItem(ItemID.COIN).Count);
            Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(1));
            GameResultUI result = GameResultUI.instance;
            play.Run(2.2f);
            Assert.Equal(3, result.stars.Count(star => star.gameObject.activeSelf));
            Assert.True(result.sucessObj.activeSelf);
            // not a VIP: the VIP extra opens the VIP screen instead
            Press("GameResultPanel/Vip");
            Assert.True(Shown("VipShowPanel"));
            Assert.Equal(coins + 351, ItemManager.instance.GetItem(ItemID.COIN).Count);

            result.OnMenu();
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu");
            AssertNoExceptions();
        }
    }

    [Fact]
    public void After_the_first_level_the_reward_box_counts_down_for_a_tap_and_its_timeout_goes_to_the_result()
    {
        using (Play play = Race())
        {
            LevelModelManager.Instance.levelID = 2;
            RunUntil(() => GameObject.FindObjectOfType<LevelRewardBoxControl>() != null);
            // paused while the box moves in, its countdown (the 10 s clip 倒计时) waits
            Press("GameRunPanel/Content/Pause");
            Assert.Equal(GameState.Pause, Master.GameState);
            play.Run(GameObject.FindObjectOfType<LevelRewardBoxControl>().MoveTime + 1f);
            Assert.False(Shown(PanelNames.GameResultPanel));
            Assert.NotNull(GameObject.FindObjectOfType<LevelRewardBoxControl>());
            // resumed, the countdown runs out with no tap: the result
            Press("GamePausePanel/Continue");
            RunUntil(() => Shown(PanelNames.GameResultPanel));
            Assert.Null(GameObject.FindObjectOfType<LevelRewardBoxControl>());
            AssertNoExceptions();
        }
    }
}
