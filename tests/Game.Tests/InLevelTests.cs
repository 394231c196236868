using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// In a level, from the start and by the player's input
public class InLevelTests
{

    // stage 1 on a first run: in the left lane the trigger at z 55 prompts a right swipe and slows
    // time; a wrong swipe is dropped, the right one ends the prompt and changes lane, the tutorial
    // ends and the stage runs on to its end; pausing is refused in the tutorial, allowed after it
    [Fact]
    public void The_first_play_tutorial_takes_the_prompted_swipe_and_the_stage_runs_to_its_end()
    {
        using (Play play = EnterStage())
        {
            RunLaneTo(SwipeDir.Left, 56f);
            play.Run(0.3f);
            Assert.True(Time.timeScale < 1f);
            Vector3 at = PlayerControl.Instance.transform.position;
            Press("GameRunPanel/Content/Pause");
            Assert.Equal(GameState.Running, Master.GameState);

            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Up);
            play.Run(0.2f);
            Assert.True(Time.timeScale < 1f);
            Assert.Equal(at.y, PlayerControl.Instance.transform.position.y);

            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
            Assert.Equal(1f, Time.timeScale);
            play.Run(1.5f);
            Assert.True(PlayerControl.Instance.transform.position.x > at.x);

            Press("GameRunPanel/Content/Pause");
            Assert.Equal(GameState.Pause, Master.GameState);
            Press("GamePausePanel/Continue");
            RunUntil(() => Shown(PanelNames.GameResultPanel), 3000);
            AssertNoExceptions();
        }
    }

    // with no pet on board the HUD offers one: its tap opens the pet screen over the paused race,
    // the game's camera hidden, and the screen's Close resumes the race
    [Fact]
    public void The_HUDs_pet_offer_opens_the_pet_screen_over_the_paused_race_and_its_close_resumes_it()
    {
        using (Play play = EnterStage(2))
        {
            RunUntil(Racing);
            play.Run(1f);
            Press("GameRunPanel/Content/PushPet");
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.True(Shown(PanelNames.PetChoosePanel));
            Assert.Null(GameObject.Find("MainCamera"));

            Press("PetChoosePanel/Close");
            play.Run(0.5f);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.True(Camera.main.CompareTag("MainCamera"));
            AssertNoExceptions();
        }
    }

    // stage 2: the buff prop at z 35 gives its shield for its buffKeepDuration (1 s), then the
    // buff ends and the next prop (z 80) gives it again
    [Fact]
    public void A_buff_prop_gives_its_shield_for_its_time_and_the_next_one_is_taken_after()
    {
        using (Play play = EnterStage(2))
        {
            RunUntil(Racing);
            CharacterControl player = PlayerControl.Instance;
            RunUntil(() => player.isBuffProp);
            Assert.True(player.character.isShield);
            float taken = Time.time;
            RunUntil(() => !player.isBuffProp);
            Assert.InRange(Time.time - taken, 0.95f, 1.05f);
            Assert.False(player.character.isShield);
            RunUntil(() => player.isBuffProp);
            Assert.True(player.transform.position.z > 75f);
            AssertNoExceptions();
        }
    }

    // stage 2: the middle lane's coins, then the right lane's stone; the pause panel shows
    // the run's coins and the health left, as the player's Healthy counts it
    [Fact]
    public void The_pause_panel_shows_the_coins_picked_and_the_health_left_after_a_hurt()
    {
        using (Play play = EnterStage(2))
        {
            RunUntil(Racing);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            Assert.Equal(9, healthy.HealthyValue);
            Press("GameRunPanel/Content/Pause");
            Assert.Equal("9", PauseUI.instance.currentDistance.text);
            Press("GamePausePanel/Continue");
            RunUntil(() => Master.GameState == GameState.Running);
            RunUntil(() => PlayerControl.Instance.transform.position.z > 22f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
            RunUntil(() => PlayerControl.Instance.transform.position.z > 48f);
            int coins = GameDataManager.getVali(G_DataType.Coin);
            Assert.True(coins > 0);
            Assert.True(healthy.HealthyValue < 9);

            Press("GameRunPanel/Content/Pause");
            Assert.Equal(coins.ToString(), PauseUI.instance.currentCoin.text);
            Assert.Equal(healthy.HealthyValue.ToString(), PauseUI.instance.currentDistance.text);
            AssertNoExceptions();
        }
    }

    // stage 2, a coin goal (1#3#5), from the map after stage 1's win: each coin picked up moves
    // the HUD's coin count and the goal's label (shown with the coins so far when the goal's bar
    // comes in) and lights the star it reaches
    [Fact]
    public void On_stage_2_the_coins_picked_up_move_the_HUDs_coin_count_and_its_goal()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            WinFromMap(1, () => PlayWell(1));
            MapItem(2).StartGame();
            Press("DemoStartPanel/Start");
            RunUntil(() => GameDataManager.getVali(G_DataType.Coin) == 1);
            GameRunUI hud = GameRunUI.instance;
            Assert.Equal("1", hud.CoinNum.text);
            Assert.Equal("1", hud.collectionCoinNumOrKillNum.text);
            Assert.Equal("gkxq_xin", hud.stars[0].sprite.name);
            Assert.NotEqual("gkxq_xin", hud.stars[1].sprite?.name);
            RunUntil(() => hud.TargetProgress.activeSelf);
            Assert.Equal("5", hud.CoinNum.text);
            Assert.Equal("5", hud.collectionCoinNumOrKillNum.text);
            AssertNoExceptions();
        }
    }

    // stage 6: the claw monster's attack (sent by the trigger at z 15) takes its 攻击力 (3) off the
    // player's health; the shooter's bullets hurt after the hit's 3 s of invincibility; a shot
    // monster's death shows the HUD's combo
    [Fact]
    public void The_claw_and_then_the_shooters_bullets_lower_the_health_and_a_shot_kill_shows_the_combo()
    {
        using (Play play = EnterStage(6))
        {
            RunUntil(Racing);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            RunUntil(() => healthy.HealthyValue < 9);
            Assert.Equal(6, healthy.HealthyValue);
            Assert.NotNull(Object.FindObjectOfType<ClawEffect>());
            RunUntil(() => GameDataManager.getVali(G_DataType.KillMonsterNum) == 1);
            Assert.True(GameRunUI.instance.comboObject.activeInHierarchy);
            RunUntil(() => healthy.HealthyValue < 6);
            AssertNoExceptions();
        }
    }

    // stage 6's third road, played as a new player: nearing the weak-point boss, the chasing monster
    // (monster 7, Monster_Chase_6) comes with its model shown, runs along the road at the player (the
    // gap closes at about twice his speed), then keeps to the place MonsterPosFixManager gives it, 8
    // ahead of him; the weak point's tutorial slows, then stops time till the point is tapped; the
    // gun shoots the chaser down there
    [Fact]
    public void On_stage_6_the_chasing_monster_comes_runs_at_the_player_keeps_its_place_ahead_and_is_shot_down()
    {
        using (Play play = EnterStage(6))
        {
            RunUntil(() => MonsterManager.Instance != null && MonsterManager.Instance.monsters.Any(m => m.monsterID == 7), 600);
            MonsterControl chaser = MonsterManager.Instance.monsters.Single(m => m.monsterID == 7);
            PlayMakerFSM fsm = chaser.GetComponent<PlayMakerFSM>();
            Transform model = chaser.monsterTrans, player = PlayerControl.Instance.transform;
            RunUntil(() => fsm.ActiveStateName == "追赶");
            Assert.True(model.gameObject.activeInHierarchy);
            float gap = Vector3.Distance(model.position, player.position), time = Time.time;
            play.Run(0.1f);
            Assert.True(gap - Vector3.Distance(model.position, player.position) > PlayerControl.Instance.currentSpeed * (Time.time - time) * 1.5f);

            RunUntil(() => fsm.ActiveStateName == "站位");
            RunUntil(() => Time.timeScale == 0f);
            Input.mousePosition = Camera.main.WorldToScreenPoint(Object.FindObjectOfType<AttackPointCtrl>().transform.position);
            Input.Press(KeyCode.Mouse0);
            play.Run(0.1f);
            Input.Release(KeyCode.Mouse0);
            play.Run(0.5f);
            Assert.True(Vector3.Distance(model.position, player.position + player.forward * 8f) < 1.5f);
            Assert.True(model.gameObject.activeInHierarchy);

            // the gun shoots it down ahead of him: killed (受伤, 死亡), counted, back in the pool
            int kills = GameDataManager.getVali(G_DataType.KillMonsterNum);
            RunUntil(() => !MonsterManager.Instance.monsters.Contains(chaser));
            Assert.Equal(0f, fsm.FsmVariables.FindFsmFloat("血量").Value);
            Assert.Equal(kills + 1, GameDataManager.getVali(G_DataType.KillMonsterNum));
            Assert.True(Vector3.Dot(LevelModelManager.Instance.lastDieMonsterPos - player.position, player.forward) > 0);
            Assert.Contains(chaser.gameObject, SpawnManager.Instance.objectDicPool[chaser.name]);
            AssertNoExceptions();
        }
    }

    // stage 2 to the road's end: the reward box moves in before the camera and its countdown (10 s)
    // waits for a tap; the tap opens it (its 1 s clip), then the result
    [Fact]
    public void On_stage_2_the_reward_box_waits_for_a_tap_that_opens_it_to_the_result()
    {
        using (Play play = EnterStage(2))
        {
            RunUntil(() => Object.FindObjectOfType<LevelRewardBoxControl>() != null, 3000);
            LevelRewardBoxControl box = Object.FindObjectOfType<LevelRewardBoxControl>();
            play.Run(box.MoveTime + 2f);
            Assert.False(Shown(PanelNames.GameResultPanel));

            Input.mousePosition = Camera.main.WorldToScreenPoint(box.transform.position);
            Input.Press(KeyCode.Mouse0);
            play.Run(0.1f);
            Input.Release(KeyCode.Mouse0);
            Assert.False(Shown(PanelNames.GameResultPanel));
            RunUntil(() => Shown(PanelNames.GameResultPanel), 40);
            Assert.True(box == null);
            AssertNoExceptions();
        }
    }

    // The panels' root is the canvas (CanvasRectManager); the HUD (PanelRectItem) is scaled
    // from its 720x1280 design to the canvas, here a taller screen's 720x1560
    [Fact]
    public void The_HUD_is_scaled_from_its_design_size_to_the_canvas()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            RectTransform canvas = CanvasRectManager.instance.canvasRect;
            Assert.Same(UIManager.instance.UIRoot, canvas);
            canvas.sizeDelta = new Vector2(720f, 1560f);
            play.Enter(2);
            RunUntil(Racing);
            Assert.Equal(new Vector3(1f, 1.21875f, 1f), GameRunUI.instance.transform.localScale);
            AssertNoExceptions();
        }
    }
}
