/*
 * Two facts check start-up: a plain boot to the menu scene, and a boot in which LTUIInterface's
 * IsCgStartPlay is set before Start so that the main panel comes up and sits on top. The assembly
 * attribute stops every test class from running in parallel, since the tests share static
 * instances such as UIManager.instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BootTests
{
    static readonly string[] PreloadedPanels =
        { PanelNames.DemoRolesPanel, PanelNames.DemoWeaponPanel, PanelNames.GameLevelsPanel, PanelNames.GamePausePanel };

    [Fact]
    public void Boot_loads_the_menu_scene_with_the_panels_made_ahead_and_hidden()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            foreach (string name in PreloadedPanels)
            {
                GameObject panel = UIManager.instance.GetPanel(name);
                Assert.NotNull(panel);
                Assert.False(panel.activeSelf);
            }
            Assert.Null(Object.FindObjectOfType<LoadingGameUI>());
            Assert.Null(UIManager.instance.GetPanel(PanelNames.MainPanel));
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Boot_shows_the_main_panel_once_the_opening_video_has_played()
    {
        using (Play play = new Play())
        {
            // This must be set before Start, because the boot reads the flag while it runs.
            LTUIInterface.instance.IsCgStartPlay = true;
            play.Start().Run(3f);
            Assert.True(UIManager.instance.GetPanel(PanelNames.MainPanel).activeSelf);
            Assert.Equal(UIManager.instance.GetPanel(PanelNames.MainPanel), UIManager.instance.GetTopPanel());
        }
    }
}
