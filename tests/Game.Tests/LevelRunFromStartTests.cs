/*
 * Each test enters stage 1 from the menu through EnterStage, waits on game state with RunUntil,
 * advances simulated time with Run, and then checks the scene, managers, player and HUD through
 * their static instances. Every test opens a fresh Play in a using block, so it is disposed at the
 * end. Waiting for Racing or PlayerMade before reading PlayerControl.Instance keeps a test from
 * reading the player of an earlier run. Most tests end by asserting that no exceptions were
 * logged.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// A level run from the start: stage 1 entered from the level map, the game scene,
// GameControl's chain (assets, spawns, ground, player), the opening cutscene, then the race along
// the road's grounds; steering by swipes, hurt, death and revive.
public class LevelRunFromStartTests
{
    // the player is made in the game scene (the game state is static and may still hold an earlier run's)
    static bool PlayerMade()
    {
        // The scene check rules out an Instance left over from an earlier run, and the model
        // controller check waits until the player's model is attached, not only the controller.
        return SceneManager.GetActiveScene().name == "Game" && PlayerControl.Instance != null && PlayerControl.Instance.playerModelCtrl != null;
    }

    [Fact]
    public void A_stage_entered_from_the_menu_loads_its_level_and_player_and_the_race_runs_on()
    {
        using (Play play = EnterStage())
        {
            // Every later check assumes the race has started, so the test waits for Racing before
            // anything else.
            RunUntil(Racing);
            Assert.Equal("Game", SceneManager.GetActiveScene().name);
            Assert.Equal(1, LevelModelManager.Instance.levelID);
            Assert.Equal(3, SkillManager.Instance.skillList.Count);
            // The coin pool must already hold 200 objects once the race starts, so the spawn step
            // runs before Racing.
            Assert.Equal(200, SpawnManager.Instance.objectDicPool["Coin"].Count);
            Assert.Equal("Road_1_1", GroundManager.Instance.curGround.name);
            Assert.Equal("Player_1(Clone)", PlayerControl.Instance.playerModelCtrl.name);
            Assert.True(Master.canPause);

            Vector3 start = PlayerControl.Instance.transform.position;
            play.Run(0.5f);
            // Moving more than 5 units in 0.5 s means a forward speed above 10 units per second.
            Assert.True(PlayerControl.Instance.transform.position.z > start.z + 5f);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_opening_cutscene_plays_with_the_follow_camera_off_then_hands_over_to_the_race()
    {
        using (Play play = EnterStage())
        {
            RunUntil(PlayerMade);
            // The camera is fetched once so that the same object can be waited on later, after the
            // cutscene hands over.
            Camera follow = CameraFollow.Instance.GetComponent<Camera>();
            Assert.False(follow.enabled);
            Assert.Equal(GameState.Start, Master.GameState);
            Assert.False(SkillManager.Instance.canUseSkill);
            // the race waits for the cutscene's clip
            play.Run(4f);
            // Still in Start after 4 s, so the race waits for the clip to end and not for a short
            // fixed delay.
            Assert.Equal(GameState.Start, Master.GameState);

            RunUntil(Racing);
            Assert.Equal(GameMode.NormalRun, Master.gameMode);
            // The follow camera can come on after the state turns to Running, so it is waited for
            // on its own.
            RunUntil(() => follow.enabled);
            Assert.True(SkillManager.Instance.canUseSkill);
            Assert.True(GameRunUI.instance.gameObject.activeSelf);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_game_scene_registers_its_side_of_the_UI_bridge()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            // Checked only after Racing, when the game scene has finished its setup.
            Assert.IsType<RowingUIGameInterface>(LTUIInterface.instance.mInf);
            Assert.True(LTUIInterface.instance.IsGameRunState());
        }
    }

    [Fact]
    public void The_player_runs_from_ground_to_ground_and_the_level_ends_with_its_road()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            Ground first = GroundManager.Instance.curGround;
            // The switch time depends on speed and road length, so the test waits for the change
            // instead of running a fixed time.
            RunUntil(() => GroundManager.Instance.curGround != first);
            Assert.Equal("Road_1_2", GroundManager.Instance.curGround.name);

            RunUntil(() => Master.GameState == GameState.LevelComplete);
            // The level ends on its third road, Road_1_3.
            Assert.Equal("Road_1_3", GroundManager.Instance.curGround.name);
            Assert.True(LevelModelManager.Instance.isComplete);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_swipe_moves_the_player_a_lane_and_there_are_three_lanes()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            Character character = PlayerControl.Instance.character;
            float x = PlayerControl.Instance.transform.position.x;
            // HandleSwipe takes the direction as an int, so the enum is cast.
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
            play.Run(0.5f);
            Assert.Equal(1, character.trackId);
            // The position is compared to one decimal place, which allows for the lane move still
            // settling after 0.5 s.
            Assert.Equal(x + PlayerControl.Instance.roadWidth, PlayerControl.Instance.transform.position.x, 1);

            // Three left swipes from track 1 give 0, then -1, then stay at -1, so the lanes run
            // from -1 to 1.
            for (int i = 0; i < 3; i++)
                LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Left);
            Assert.Equal(-1, character.trackId);

            // a road trigger (PlayerActionInput) moves the player a lane as it runs through
            Transform player = PlayerControl.Instance.transform;
            // The trigger is 10 units wide so it covers every lane, and it sits 5 units ahead so
            // the player reaches it within the 0.5 s run.
            GameObject trigger = new GameObject("SwipeRightTrigger");
            BoxCollider box = trigger.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = new Vector3(10f, 4f, 2f);
            trigger.AddComponent<PlayerActionInput>().action = PlayerAction.SwipeRight;
            trigger.transform.position = player.position + player.forward * 5f;
            trigger.transform.rotation = player.rotation;
            play.Run(0.5f);
            // One right move from track -1 leaves the player on track 0.
            Assert.Equal(0, character.trackId);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void Hits_hurt_the_player_until_it_dies_and_a_revive_restores_it()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            // the HUD that shows the health comes up 4 s into the race
            play.Run(4.5f);
            PlayerControl player = PlayerControl.Instance;
            Healthy healthy = player.character.healthy;
            int full = healthy.HealthyValue;
            Assert.True(healthy.OnHurt(1, 1f, player));
            Assert.Equal(full - 1, healthy.HealthyValue);
            // the hit's invincibility turns the next hit away
            Assert.False(healthy.OnHurt(1, 1f, player));
            // Running 1.1 s lets the first hit's invincibility lapse, so the next hit lands.
            play.Run(1.1f);

            // Damage of full is more than the full - 1 left, so this hit kills.
            Assert.True(healthy.OnHurt(full, 1f, player));
            Assert.True(healthy.isDie);
            Assert.True(player.character.isDead);
            Assert.Equal(GameState.Die, Master.GameState);
            Assert.True(UIManager.instance.GetPanel(PanelNames.GameResurrectPanel).activeSelf);

            LTUIInterface.instance.mInf.Resurrection();
            Assert.Equal(full, healthy.HealthyValue);
            Assert.False(player.character.isDead);
            Assert.Equal(GameState.Running, Master.GameState);
            // A 10-point hit right after the revive is turned away, so the revive also gives
            // invincibility.
            Assert.False(healthy.OnHurt(10, 1f, player));

            // a hostage's bar: its death ends the run as well, and a revive restores it
            GameObject bar = new GameObject("Hostage");
            // The object stays inactive while the component is added and its references are
            // filled, so its Awake runs only on activation, with those references set.
            bar.SetActive(false);
            HostageControl hostage = bar.AddComponent<HostageControl>();
            EngineLoop.FillUnsetReferences(bar);
            bar.SetActive(true);
            hostage.OnHurt(5f);
            Assert.Equal(GameState.Die, Master.GameState);
            LTUIInterface.instance.mInf.Resurrection();
            // 5 damage killed the hostage, and the revive brings its health back to 5.
            Assert.Equal(5f, hostage.health);
            AssertNoExceptions();
        }
    }
}
