using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The laser: the role skill of a role whose model sends no wave (艾斯, role 101,
// Resources/Players/Player_2) marks the monsters on screen (Players/Skills/Biaoji_2), fires one
// laser (Players/Skills/Laser_2, LaserControl) at each and kills them all
// (PlayerModelController.ScanEnemy); with nothing on screen five lasers go at random points.
public class LaserTests
{
    // 艾斯 (30 diamonds) bought from the stage offer and his light stick (device 301, 20 diamonds)
    // on the devices screen and maxed there (30 diamonds: cooldown 15 s), picked by his weapon's start on the weapons screen, then stage 6 (three
    // monsters ahead) past the first-play tutorial
    static Play EnterStageSixAsAce()
    {
        Play play = new Play().Start().Run(2f);
        ItemManager.instance.AddItem(ItemID.Diamond, 100);
        DemoDevicePanel.Show(301);
        Play.Press("DemoDevicePanel/Bottom");
        play.Run(0.5f);
        Play.Press("DemoDevicePanel/Bottom");
        play.Run(0.5f);
        Assert.Equal(5, ItemManager.instance.GetItem(301).Level);
        GameLevelsPanel.Show();
        GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
        Play.Press("DemoStartPanel/Push/Buy");
        play.Run(1f);
        Assert.Equal(1, ItemManager.instance.GetItem(101).Count);
        RolesPanel.Show(101, true);
        // his weapon (20 diamonds) on the weapons screen, whose start picks him
        DemoWeaponUI.Show(851);
        Play.Press("DemoWeaponPanel1/Start");
        Play.Press("UnlockItemPanel/Confirm");
        play.Run(0.5f);
        Play.Press("DemoWeaponPanel1/Start");
        play.Enter(6);
        PlayerPrefs.SetInt("IsTutorial", 0);
        PlayerPrefs.SetInt("TutorialStep_WeakPoint", 1);
        Play.RunUntil(Play.Racing);
        Play.RunUntil(() => SkillManager.Instance.canUseSkill);
        return play;
    }

    static LaserControl[] Lasers()
    {
        return Object.FindObjectsOfType<LaserControl>();
    }

    [Fact]
    public void Aces_skill_marks_the_monsters_on_screen_lasers_kill_them_and_with_none_left_five_lasers_go_astray()
    {
        using (Play play = EnterStageSixAsAce())
        {
            Assert.Equal("Player_2(Clone)", PlayerControl.Instance.playerModelCtrl.name);
            Assert.Equal(3, MonsterManager.Instance.monsters.Count);
            SkillCdItem button = UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>().DeviceSCItem;
            button.GetComponent<Button>().onClick.Invoke();
            Assert.True(SkillManager.Instance.isPlayerSkilling);
            Assert.Equal(GameState.Pause, Master.GameState);

            // the marks come one by one within 2 s, then a laser a target within 1 s
            play.Run(1f);
            Assert.NotNull(GameObject.Find("Biaoji_2(Clone)"));
            Assert.Empty(Lasers());
            play.Run(1.9f);
            Assert.Equal(3, Lasers().Length);
            Assert.All(Lasers(), l => Assert.True(l.transform.localScale.z > 0f));
            Assert.Equal(0, GameDataManager.getVali(G_DataType.KillMonsterNum));

            // then every target dies by the skill, and 3 s later the race goes on
            play.Run(0.4f);
            Assert.Equal(3, GameDataManager.getVali(G_DataType.KillMonsterNum));
            play.Run(3f);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(SkillManager.Instance.isPlayerSkilling);
            Assert.False(PlayerControl.Instance.character.isInvicinble);

            // with nothing on screen: after 2 s, five lasers at random points, no marks
            Play.RunUntil(() => !button.IsCd(), 4000);
            button.GetComponent<Button>().onClick.Invoke();
            Assert.True(SkillManager.Instance.isPlayerSkilling);
            play.Run(2.4f);
            Assert.Equal(5, Lasers().Length);
            Assert.Null(GameObject.Find("Biaoji_2(Clone)"));
            play.Run(3f);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(SkillManager.Instance.isPlayerSkilling);
            Play.AssertNoExceptions();
        }
    }
}
