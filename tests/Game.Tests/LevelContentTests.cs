using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The level's content from the start: stage 1's first road segment
// (Road_1_1, the map's obstacleID 1) carries obstacle group 1, Resources/ObstacleGroups/Road_1_1_1:
// in the right lane a coin line (z 20–28) and a stone (z 45); in the left lane a shield prop
// (z 30), a stone (z 50) and a trigger box (z 55) whose events show the first-play tutorial's
// "swipe right" prompt and end the tutorial a second later. ObstacleGroup streams them from
// SpawnManager's pools as the player nears them.
public class LevelContentTests
{
    [Fact]
    public void The_right_lane_coin_line_raises_the_coins_and_its_stone_hurts()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            Assert.NotNull(GroundManager.Instance.curGround.GetComponent<Obstacles>());
            int coins = GameDataManager.getVali(G_DataType.Coin);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;

            RunLaneTo(SwipeDir.Right, 30f);
            Assert.Equal(coins + 3, GameDataManager.getVali(G_DataType.Coin));
            Assert.Equal(full, healthy.HealthyValue);

            RunUntil(() => PlayerControl.Instance.transform.position.z > 47f);
            Assert.True(healthy.HealthyValue < full);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_shield_prop_turns_away_the_stone_behind_it()
    {
        using (Play play = EnterStage())
        {
            RunLaneTo(SwipeDir.Left, 32f);
            Character character = PlayerControl.Instance.character;
            Assert.True(character.isShield);
            int full = character.healthy.HealthyValue;

            RunUntil(() => PlayerControl.Instance.transform.position.z > 52f);
            Assert.Equal(full, character.healthy.HealthyValue);
            Assert.Equal(0, GameDataManager.getVali(G_DataType.Coin));
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_trigger_box_shows_the_first_play_tutorial_prompt_and_ends_the_tutorial()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            Assert.True(TutorialManager.Instance.IsTutorial);
            float duration = 0f;
            Assert.False(LTUIInterface.instance.mInf.UseProp(PropType.MAGNET, ref duration));
            TutorialUI ui = UIManager.instance.GetPanel(PanelNames.TutorialPanel).GetComponent<TutorialUI>();
            Assert.True(ui.gameObject.activeSelf);
            Assert.False(ui.rightPanel.activeSelf);

            RunLaneTo(SwipeDir.Left, 56f);
            play.Run(0.3f);
            Assert.True(ui.rightPanel.activeSelf);
            Assert.True(Time.timeScale < 1f);

            // the prompted swipe: the prompt goes and time runs at full speed again
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
            Assert.Equal(1f, Time.timeScale);
            play.Run(1.5f);
            Assert.False(TutorialManager.Instance.IsTutorialByPlayerPrefs);
            Assert.False(ui.gameObject.activeSelf);
            AssertNoExceptions();

            // the next play of the stage has no tutorial
            play.Restart().Run(2f).Enter();
            RunUntil(Racing);
            Assert.False(TutorialManager.Instance.IsTutorial);
            GameObject panel = UIManager.instance.GetPanel(PanelNames.TutorialPanel);
            Assert.True(panel == null || !panel.activeSelf);
        }
    }

    [Fact]
    public void A_magnet_draws_the_side_lane_coins_and_runs_out()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // props are refused during the first-play tutorial
            PlayerPrefs.SetInt("IsTutorial", 0);
            play.Enter();
            RunUntil(Racing);
            float duration = 0f;
            Assert.True(LTUIInterface.instance.mInf.UseProp(PropType.MAGNET, ref duration));
            Assert.Equal(10f, duration);
            Character character = PlayerControl.Instance.character;
            Assert.True(character.isMagnet);

            // the player stays in the middle lane; the right lane's coins fly to him
            RunUntil(() => PlayerControl.Instance.transform.position.z > 32f);
            Assert.Equal(3, GameDataManager.getVali(G_DataType.Coin));
            play.Run(9f);
            Assert.False(character.isMagnet);
            AssertNoExceptions();
        }
    }
}
