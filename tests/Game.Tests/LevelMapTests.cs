using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The level map: each open stage and, once its stage is open, each special level's
// challenge (XML/SpecialLevelConfig.xml) are entered from the map by their own buttons; on the
// remote (RolesPathTests) the arrows move between them and Enter presses one.
public class LevelMapTests
{
    static void Tap(Component c) { c.GetComponent<Button>().onClick.Invoke(); }

    static SpecialLevelItem[] Challenges() { return GameLevelsPanel.instance.GetComponentsInChildren<SpecialLevelItem>(); }

    [Fact]
    public void Stage_1_won_from_the_map_opens_challenge_1_on_the_map_and_its_close_goes_back_to_the_map()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GameLevelsPanel.Show();
            Assert.Empty(Challenges());
            WinFromMap(1, () => PlayWell(1));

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
}
