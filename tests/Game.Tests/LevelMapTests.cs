using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Play;

// J14, J22, J34 the level map: each open stage and, once its stage is open, each special level's
// challenge (XML/SpecialLevelConfig.xml) are entered from the map by their own buttons; on the
// remote the arrows move between them and Enter presses one.
public class LevelMapTests
{
    static bool Shown(string panel) { GameObject p = UIManager.instance.GetPanel(panel); return p != null && p.activeSelf; }

    static void Tap(Component c) { c.GetComponent<Button>().onClick.Invoke(); }

    static void Press(KeyCode key)
    {
        Input.Press(key);
        EngineLoop.Frame();
        Input.Release(key);
        EngineLoop.Frame();
    }

    static SpecialLevelItem[] Challenges() { return GameLevelsPanel.instance.GetComponentsInChildren<SpecialLevelItem>(); }

    [Fact]
    public void Stage_1_won_from_the_map_opens_challenge_1_on_the_map_and_its_close_goes_back_to_the_map()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GameLevelsPanel.Show();
            Assert.Empty(Challenges());
            Tap(GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>().Single(i => i.levelId == 1));
            UIManager.instance.GetPanel(PanelNames.DemoStartPanel).GetComponent<DemoStartUI>().StartGame();
            RunUntil(() => Racing() && PlayerControl.Instance.transform.position.z > 58f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Left);
            RunUntil(() => GameResultUI.instance != null && GameResultUI.instance.gameObject.activeInHierarchy, 1200);
            GameResultUI.instance.OnClose();
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && Shown(PanelNames.MainPanel));

            // stage 2 open: challenge 1 (stage 2's) on the map, challenge 2 (stage 4's) not yet
            GameLevelsPanel.Show();
            SpecialLevelItem challenge = Challenges().Single();
            Assert.Equal(1, challenge.config.ChId);
            Tap(challenge);
            ChallengePanel panel = UIManager.instance.GetPanel(PanelNames.ChallengePanel).GetComponent<ChallengePanel>();
            Assert.Equal("艾斯", panel.ModelName.text);
            Tap(panel.transform.Find("Close"));
            Assert.False(Shown(PanelNames.ChallengePanel));
            Assert.True(Shown(PanelNames.GameLevelsPanel));
            AssertNoExceptions();
        }
    }

    [Fact]
    public void On_the_remote_the_arrows_reach_stage_2_and_its_challenge_and_Enter_starts_stage_1s_race()
    {
        using (Play play = new Play("IPTV").Start().Run(3f))
        {
            // stage 2 opened, as stage 1's win's ticket opens it
            ItemManager.instance.AddItem(ItemID.GAMETICKET, 2);
            GameLevelsPanel.Show();
            EngineLoop.Frame();

            // right to stage 2, whose start panel Enter opens; its close (first) back to the map
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.True(Shown(PanelNames.DemoStartPanel));
            Assert.Equal(2, ModelLevelManager.instance.CurLevelID);
            Press(KeyCode.Return);
            Assert.False(Shown(PanelNames.DemoStartPanel));

            // from stage 1 right and up to stage 2's challenge, and its close back to the map
            Press(KeyCode.RightArrow);
            Press(KeyCode.UpArrow);
            Press(KeyCode.Return);
            Assert.True(Shown(PanelNames.ChallengePanel));
            Press(KeyCode.Return);
            Assert.False(Shown(PanelNames.ChallengePanel));

            // back on stage 1: Enter, then right twice to the start panel's start
            Press(KeyCode.Return);
            Assert.Equal(1, ModelLevelManager.instance.CurLevelID);
            Press(KeyCode.RightArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            RunUntil(Racing);
            Assert.Equal(1, LevelModelManager.Instance.levelID);
            AssertNoExceptions();
        }
    }
}
