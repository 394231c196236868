using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// On stage 6's third road (obstacle group Resources/ObstacleGroups/Road_1_1_7.bytes): the weak-point
// boss (monster 6) shows a weak point through its FSM's Call Method (ShowRandomWeakPoints(1, 0)); the
// first time, the tutorial (GuidUI over the HUD) stops time until the point is tapped; bullets don't hurt
// the boss, three taps break the point for half its health, and the weapon skill's end breaks the next
// (DestroyAllWeakPoint) and kills it. (The chasing monster of that road: InLevelTests.)
public class WeakPointTests
{
    static MonsterControl Monster(int id)
    {
        return MonsterManager.Instance.monsters.FirstOrDefault(m => m.monsterID == id);
    }

    static void Tap(Vector3 world, Play play)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.Press(KeyCode.Mouse0);
        play.Run(0.1f);
        Input.Release(KeyCode.Mouse0);
        play.Run(0.1f);
    }

    [Fact]
    public void A_weak_point_stops_time_until_tapped_and_breaks_the_boss_that_bullets_dont_hurt()
    {
        using (Play play = Play.EnterStage(6))
        {
            Play.RunUntil(Play.Racing);
            Play.RunUntil(() => Object.FindObjectOfType<AttackPointCtrl>() != null);
            MonsterControl boss = Monster(6);
            Play.RunUntil(() => Time.timeScale == 0f);
            Assert.Equal(UITutorialType.ClickTutorial, GuidUI.Instance.tutorialType);
            // the player's bullets have reached the boss (受伤) without taking its health
            Assert.Equal(300f, boss.curHealth);

            // a tap on the point selects it: the tutorial ends, time goes on; three taps break it
            AttackPointCtrl point = Object.FindObjectOfType<AttackPointCtrl>();
            Tap(point.transform.position, play);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialStep_WeakPoint", 0));
            Tap(point.transform.position, play);
            Assert.Equal(300f, boss.curHealth);
            Tap(point.transform.position, play);
            Assert.Equal(150f, boss.curHealth);
            // the boss's machine shows a new point (no tutorial now)
            AttackPointCtrl next = Object.FindObjectsOfType<AttackPointCtrl>().Single(p => p != point);
            Assert.True(boss.isShowWeakPoint);

            // the weapon skill's end breaks every weak point of a boss: the second half, its death
            GameRunUI hud = UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>();
            hud.WeaponSCItem.GetComponent<Button>().onClick.Invoke();
            Assert.True(SkillManager.Instance.isWeaponSkilling);
            Play.RunUntil(() => !SkillManager.Instance.isWeaponSkilling);
            play.Run(0.1f);
            Assert.Null(Monster(6));
            Assert.Equal(1, GameDataManager.getVali(G_DataType.killedBossNum));
            Play.AssertNoExceptions();
        }
    }
}
