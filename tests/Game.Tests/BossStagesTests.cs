using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// The boss stages after stages 1–6, each won from the level map by beating its
// boss (7 robot, 9 Golza, 10 pet boss) or by holding the hostage's stand (8).
public class BossStagesTests
{
    [Fact]
    public void Stages_7_to_10_are_played_in_turn_from_the_map_each_won_by_its_boss_beaten_or_its_stand_held()
    {
        using (Play play = new Play().Start().Run(2f).WinFirstStages())
        {
            // 7 entered (7 entries' stamina spent) and its robot left standing, only its thrown
            // robots tapped: a failed run, its stamina back
            StartFromMap(7);
            Assert.Equal(LevelType.KillBoss, ModelLevelManager.instance.getModelLevelGameMessage().levelType);
            Assert.Equal(100 - 7 * 5, PhysicalSystem.instance.getPhysicalPoint());
            RunUntil(() => Object.FindObjectOfType<BossCtrl>() != null && Object.FindObjectOfType<BossCtrl>().robot.activeSelf, 1500);
            BeatTheRobot(Object.FindObjectOfType<BossCtrl>().robot.GetComponent<RobotBossCtrl>(), false);
            RunUntil(ResultShown, 3000);
            Assert.Equal(0, GameDataManager.getVali(G_DataType.killedBossNum));
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            Assert.Equal(0, ModelLevelManager.instance.getLevelStarNumer(7));
            Assert.Equal(100 - 6 * 5, PhysicalSystem.instance.getPhysicalPoint());
            Press("GameResultPanel/Close");
            RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Menu" && UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
            // 7 again: after the bombs the robot stands up; its thrown robots and then itself tapped down
            WinFromMap(7, () =>
            {
                RunUntil(() => Object.FindObjectOfType<BossCtrl>() != null && Object.FindObjectOfType<BossCtrl>().robot.activeSelf, 1500);
                BeatTheRobot(Object.FindObjectOfType<BossCtrl>().robot.GetComponent<RobotBossCtrl>());
            }, 3000);
            // 8: the guards the gun can't hold cleared by the HUD's role skill, the hostage unhurt
            WinFromMap(8, () =>
            {
                RunUntil(() => MonsterManager.Instance.monsters.Count(m => m.monsterID == 8) == 3, 3000);
                UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>().DeviceSCItem.GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            }, 3000);
            // 9: Golza falls to the gun breaking its attack points; 10: the pet boss to two dashes
            WinFromMap(9, () => { }, 6000);
            WinFromMap(10, () => { }, 6000);
            AssertNoExceptions();
        }
    }
}
