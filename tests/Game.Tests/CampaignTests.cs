using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The campaign from the level map: each stage entered by its own LevelItem,
// spending its stamina; a win by a real run, scored from what the run counted (kills, coins,
// seconds held), opens the next stage; stages 7–10 are the boss levels.
public class CampaignTests
{
    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.GetChild(tips.childCount - 1).GetComponentInChildren<UnityEngine.UI.Text>().text;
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
            Press("DemoStartPanel/Start");
            RunUntil(Racing);
            Assert.Equal(95, PhysicalSystem.instance.getPhysicalPoint());
            RunUntil(ResultShown, 1200);
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            Assert.Equal(0, ModelLevelManager.instance.getLevelStarNumer(1));
            Assert.Equal(100, PhysicalSystem.instance.getPhysicalPoint());
            Press("GameResultPanel/Close");
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu");

            // twenty taps on stage 1 (each start panel closed again) spend it all; the next is refused
            for (int i = 0; i < 20; i++)
            {
                MapItem(1).StartGame();
                Press("DemoStartPanel/Close");
            }
            MapItem(1).StartGame();
            Assert.Equal("体力不足，无法进入关卡！", LastTip);
            Assert.Null(UIManager.instance.GetPanel(PanelNames.DemoStartPanel));
            play.Run(0.3f);
            Assert.StartsWith("0/100 ", GameLevelsPanel.instance.GetComponentInChildren<UI_Physical>().physicalLabel.text);
            AssertNoExceptions();
        }
    }
}
