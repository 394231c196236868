using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The call-the-mech panel (CallArmorPanel) during a level entered from the menu.
public class StageLeftoverTests
{
    static Play RaceStageOne()
    {
        Play play = Play.EnterStage();
        Play.RunUntil(Play.Racing);
        Assert.NotNull(ShipsControl.instance.playerModelCtrl);
        return play;
    }

    [Fact]
    public void The_call_the_mech_panel_pauses_the_race_and_summons_or_refuses_an_unowned_mech()
    {
        using (Play play = RaceStageOne())
        {
            // the role's own mech: the panel won't close before it is summoned
            CallArmorPanel.Show(false);
            GameObject panel = UIManager.instance.GetPanel(PanelNames.CallArmorPanel);
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.Equal(ItemManager.instance.GetItem(1100).name, panel.transform.Find("ArmorName").GetComponent<Text>().text);
            Assert.Equal(1, panel.transform.Find("ArmorPos").childCount);
            Assert.True(panel.transform.Find("Guide").gameObject.activeSelf);
            Assert.False(LTUIInterface.instance.IsCallArmorTutorial);
            CallArmorPanel.instance.OnClose();
            Assert.Equal(GameState.Pause, Master.GameState);
            panel.transform.Find("Call").GetComponent<Button>().onClick.Invoke();
            Assert.Null(UIManager.instance.GetPanel(PanelNames.CallArmorPanel));
            Assert.Equal(GameState.Running, Master.GameState);

            // after stage 3 a mech not owned is offered for sale; the purchase stays unpaid and a
            // summon falls back to closing, which resumes the race
            ModelLevelManager.instance.CurLevelID = 4;
            ItemManager.instance.UseItem(1100, 1);
            CallArmorPanel.Show(true);
            panel = UIManager.instance.GetPanel(PanelNames.CallArmorPanel);
            Assert.True(panel.transform.Find("Buy").gameObject.activeSelf);
            Assert.False(panel.transform.Find("Call").gameObject.activeSelf);
            CallArmorPanel.instance.OnBuyArmor();
            play.Run(1f);
            Assert.Equal(0, ItemManager.instance.GetItem(1100).Count);
            Assert.Equal(GameState.Pause, Master.GameState);
            CallArmorPanel.instance.CallArmor();
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
