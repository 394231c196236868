using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// J14, J43, J44, J47 the campaign from the level map: each stage entered by its own LevelItem,
// spending its stamina; a win by a real run, scored from what the run counted (kills, coins,
// seconds held), opens the next stage; stages 7–10 are the boss levels.
public class CampaignTests
{
    static LevelItem MapItem(int stage)
    {
        GameLevelsPanel.Show();
        return GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>().Single(i => i.levelId == stage);
    }

    static DemoStartUI StartPanel { get { return UIManager.instance.GetPanel(PanelNames.DemoStartPanel).GetComponent<DemoStartUI>(); } }

    static bool ResultShown() { return GameResultUI.instance != null && GameResultUI.instance.gameObject.activeInHierarchy; }

    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.GetChild(tips.childCount - 1).GetComponentInChildren<UnityEngine.UI.Text>().text;
        }
    }

    static void Tap(Vector3 world)
    {
        Input.mousePosition = Camera.main.WorldToScreenPoint(world);
        Input.Press(KeyCode.Mouse0);
        EngineLoop.Run(0.1f);
        Input.Release(KeyCode.Mouse0);
    }

    // stage 3's story, line by line on the panel's confirm, comes before its race
    static bool StoryToldAndRacing()
    {
        if (StoryPanel.instance != null && StoryPanel.instance.gameObject.activeInHierarchy)
            StoryPanel.instance.OnPressedConfirm();
        return Racing();
    }

    // a good run: stage 1 shoots its monster from the left lane, 3 takes the crate's coins on the
    // right, 4 and 6 take their tutorials' taps (the shot, the weak point); 2 and 5 run straight on
    static void PlayWell(int stage)
    {
        if (stage == 1)
        {
            RunUntil(() => PlayerControl.Instance.transform.position.z > 58f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Left);
        }
        if (stage == 3)
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
        if (stage == 4 || stage == 6)
        {
            RunUntil(() => Time.timeScale == 0f);
            AttackPointCtrl point = Object.FindObjectOfType<AttackPointCtrl>();
            Tap(point != null ? point.transform.position : Vector3.zero);
        }
    }

    [Fact]
    public void The_map_is_played_from_stage_1_through_6_each_won_by_a_run_up_to_the_boss_stage_7()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            for (int stage = 1; stage <= 7; stage++)
            {
                Assert.False(MapItem(stage).closeObj.activeSelf);
                MapItem(stage).StartGame();
                StartPanel.StartGame();
                RunUntil(StoryToldAndRacing);
                Assert.Equal(stage, LevelModelManager.Instance.levelID);
                if (stage == 7)
                    break;
                PlayWell(stage);
                RunUntil(ResultShown, 1200);
                Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(stage));
                GameResultUI.instance.OnClose();
                RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
            }
            Assert.Equal(LevelType.KillBoss, ModelLevelManager.instance.getModelLevelGameMessage().levelType);
            Assert.Equal(100 - 7 * 5, PhysicalSystem.instance.getPhysicalPoint());
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_locked_stage_and_too_little_stamina_are_refused_and_a_failed_run_gives_its_stamina_back()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            MapItem(2).StartGame();
            Assert.Contains("上一关尚未通过", LastTip);
            UI_Physical stamina = GameLevelsPanel.instance.GetComponentInChildren<UI_Physical>();
            Assert.Equal("100/100", stamina.physicalLabel.text);

            // stage 1 run with no monster shot: no star, a failed run, its 5 points back
            MapItem(1).StartGame();
            StartPanel.StartGame();
            RunUntil(Racing);
            Assert.Equal(95, PhysicalSystem.instance.getPhysicalPoint());
            RunUntil(ResultShown, 1200);
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            Assert.Equal(0, ModelLevelManager.instance.getLevelStarNumer(1));
            Assert.Equal(100, PhysicalSystem.instance.getPhysicalPoint());
            GameResultUI.instance.OnClose();
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu");

            // twenty taps on stage 1 (each start panel closed again) spend it all; the next is refused
            for (int i = 0; i < 20; i++)
            {
                MapItem(1).StartGame();
                StartPanel.OnClose();
            }
            MapItem(1).StartGame();
            Assert.Equal("体力不足，无法进入关卡！", LastTip);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.DemoStartPanel));
            play.Run(0.3f);
            Assert.StartsWith("0/100 ", GameLevelsPanel.instance.GetComponentInChildren<UI_Physical>().physicalLabel.text);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_boss_stage_whose_boss_is_left_alive_is_a_failed_run()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // stages 1–8 opened, as their wins' tickets open them; Golza's road run to its end
            ItemManager.instance.AddItem(ItemID.GAMETICKET, 9);
            MapItem(9).StartGame();
            StartPanel.StartGame();
            RunUntil(Racing);
            RunUntil(ResultShown, 2000);
            Assert.Equal(0, GameDataManager.getVali(G_DataType.killedBossNum));
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            Assert.Equal(0, ModelLevelManager.instance.getLevelStarNumer(9));
            AssertNoExceptions();
        }
    }
}
