using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// Bosses, the defence and chase modes and the gift showcase, in a level run from the start.
public class BossAndModeTests
{
    [Fact]
    public void The_robot_boss_throws_bombs_then_its_robots_and_falls_to_the_players_taps_paying_a_ticket()
    {
        using (Play play = EnterStage(7))
        {
            RunUntil(Racing);
            Assert.Equal("Road_1_4", GroundManager.Instance.curGround.name);
            RunUntil(() => UnityEngine.Object.FindObjectOfType<BossCtrl>() != null);
            BossCtrl boss = UnityEngine.Object.FindObjectOfType<BossCtrl>();
            Assert.Equal("Boss_1", boss.name);
            // one boss at a time
            Assert.Null(BossManager.instance.CreateBoss(1));
            // phase 1: it runs ahead throwing bombs into the lanes, coins beside them
            RunUntil(() => UnityEngine.Object.FindObjectsOfType<BossBomb>().Length > 1);
            // phase 2 after 20 s and the transform: the deck and the robot stand up
            RobotBossCtrl robot = boss.robot.GetComponent<RobotBossCtrl>();
            RunUntil(() => robot.gameObject.activeSelf);

            int tickets = GameDataManager.getVali(G_DataType.怪获得交通券);
            Assert.True(BeatTheRobot(robot) > 0);
            play.Run(3f);
            Assert.Equal(tickets + 1, GameDataManager.getVali(G_DataType.怪获得交通券));
            Assert.Equal(GroundType.Normal, GroundManager.Instance.groundType);
            play.Run(3.5f);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BossCtrl>());
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_gift_step_on_the_road_shows_no_showcase_while_the_server_switch_is_unset_and_the_race_goes_on()
    {
        using (Play play = EnterStage(7))
        {
            RunUntil(Racing);
            // the road's trigger whose queue holds the show-gift step (展示大礼包)
            RunUntil(() => UnityEngine.Object.FindObjectOfType<ObstacleTrigger>() != null);
            ObstacleTrigger gift = UnityEngine.Object.FindObjectOfType<ObstacleTrigger>();
            Assert.Equal(ExecuteType.展示大礼包, gift.executeQuene[0].executeType);
            Transform player = PlayerControl.Instance.transform;
            RunUntil(() => player.position.z > gift.transform.position.z + 5f);
            Assert.False(LTUIInterface.instance.IsShowGameGifts());
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.Null(UnityEngine.Object.FindObjectOfType<ATMShow>());
            AssertNoExceptions();
        }
    }

    [Fact]
    public void With_the_servers_switch_on_the_gift_step_shows_the_heroes_offers_the_pack_unpaid_and_the_race_goes_on()
    {
        using (Play play = new Play())
        {
            // the server's params, beside the saves
            System.IO.File.WriteAllText(System.IO.Path.Combine(Application.persistentDataPath, "ServerParams.txt"), "ShowGameGifts=true\n");
            play.Start().Run(2f).Enter(7);
            RunUntil(Racing);
            Assert.True(LTUIInterface.instance.IsShowGameGifts());
            // the road's show-gift step: the game pauses for the showcase of the six other heroes
            RunUntil(() => UnityEngine.Object.FindObjectOfType<ATMShow>() != null);
            Assert.Equal(GameState.Pause, Master.GameState);
            play.Run(1f);
            Assert.Equal(6, UnityEngine.Object.FindObjectOfType<ATMShow>().GetComponentsInChildren<PlayerModelController>().Length);
            // the pack is offered through the billing stand-in, unpaid: declined, the race goes on
            RunUntil(() => UnityEngine.Object.FindObjectOfType<ATMShow>() == null);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(LTUIInterface.instance.HasGotGameGifts());
            AssertNoExceptions();
        }
    }

    // level 8 to its stand: the hostage shows, the player hunkers at the stop-and-defend trigger and
    // the hunker clip's end starts the battle; its first wave falls to the gun, then the guards come
    static Play StandUntilTheGuardsCome()
    {
        Play play = EnterStage(8);
        PlayerPrefs.SetInt("IsTutorial", 0);
        RunUntil(Racing);
        RunUntil(() => DefenseProtectObj.instance != null && DefenseProtectObj.instance.gameObject.activeInHierarchy);
        play.Run(1.1f);
        Assert.Single(DefenseProtectObj.instance.PlayerObjs.Where(o => o != null));
        RunUntil(() => !PlayerControl.Instance.EnableInput);
        Assert.Equal(0, PlayerControl.Instance.character.trackId);
        RunUntil(() => Master.gameMode == GameMode.Defense);
        Assert.Equal(0f, PlayerControl.Instance.currentSpeed);
        Assert.True(PlayerControl.Instance.attackCtrl.defenseTowerCtrl.IsActive);
        // each wave in full: its two monsters 2 shot down, then its three guards
        RunUntil(() => MonsterManager.Instance.monsters.Any(m => m.monsterID == 8));
        Assert.Equal(2, GameDataManager.getVali(G_DataType.KillMonsterNum));
        RunUntil(() => MonsterManager.Instance.monsters.Count(m => m.monsterID == 8) == 3);
        return play;
    }

    [Fact]
    public void The_role_skill_clears_the_guards_the_gun_cannot_hold_and_the_hostages_rescue_ends_the_level()
    {
        using (Play play = StandUntilTheGuardsCome())
        {
            UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>().DeviceSCItem.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            // held: the hero frees the hostage, unhurt, and the result follows
            RunUntil(() => Master.GameState == GameState.LevelComplete);
            Assert.Empty(MonsterManager.Instance.monsters);
            Assert.Equal(1f, DefenseProtectObj.instance.GetHPPercent());
            RunUntil(() => UnityEngine.Object.FindObjectOfType<NPCCGController>() != null);
            RunUntil(() => UIManager.instance.GetPanel(PanelNames.GameResultPanel) != null);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void Left_to_the_gun_the_guards_get_past_the_player_and_kill_the_hostage_which_offers_the_revive()
    {
        using (Play play = StandUntilTheGuardsCome())
        {
            RunUntil(() => DefenseProtectObj.instance.GetHPPercent() == 0f);
            Assert.True(UIManager.instance.GetPanel(PanelNames.GameResurrectPanel).activeSelf);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void Golza_comes_up_to_the_defending_player_whose_gun_breaks_its_attack_points_and_the_level_is_won()
    {
        using (Play play = EnterStage(9))
        {
            RunUntil(Racing);
            // the stop-and-defend trigger: the player hunkers down, and the clip's end starts the battle
            RunUntil(() => Master.gameMode == GameMode.Defense);
            RunUntil(() => UnityEngine.Object.FindObjectOfType<BossGolzaCtrl>() != null);
            BossGolzaCtrl golza = UnityEngine.Object.FindObjectOfType<BossGolzaCtrl>();
            Assert.Equal("Golza_3", golza.name);
            RunUntil(() => golza.stats == BossGolzaCtrl.BossGolzaStats.移动);
            Assert.True(golza.bossModel.gameObject.activeSelf);

            // its attack clip shows its attack point; the player's gun breaks it, which hurts it to death
            int completed = GameDataManager.getVali(G_DataType.TodayCompleteNum);
            RunUntil(() => UnityEngine.Object.FindObjectOfType<AttackPointCtrl>() != null);
            RunUntil(() => golza.stats == BossGolzaCtrl.BossGolzaStats.死亡);
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<BossGolzaCGCtrl>());

            // the victory cutscene's clips (the hero lands, strikes, ends) hand the level back
            RunUntil(() => Master.GameState == GameState.Running);
            Assert.False(LevelModelManager.Instance.showFinishCGAnim);
            Assert.Equal(completed + 1, GameDataManager.getVali(G_DataType.TodayCompleteNum));
            // the stand is held: the level ends and its reward box comes
            RunUntil(() => UnityEngine.Object.FindObjectOfType<LevelRewardBoxControl>() != null);
            Assert.Null(UnityEngine.Object.FindObjectOfType<BossGolzaCtrl>());
            AssertNoExceptions();
        }
    }
}
