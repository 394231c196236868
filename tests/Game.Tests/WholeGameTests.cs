using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The whole game once from the first start: the opening video, the menu, the check-in, a stage
// chosen through the roles and weapon screens, the race to the road's end, the result, the menu;
// then a restart keeps what was earned.
public class WholeGameTests
{

    static int Coins { get { return ItemManager.instance.GetItem(ItemID.Coin).Count; } }

    [Fact]
    public void A_first_play_goes_from_the_boot_through_a_stage_and_back_and_keeps_its_rewards()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            Input.Press(KeyCode.O);
            EngineLoop.Run(0.2f);
            Input.Release(KeyCode.O);
            Assert.True(Shown(PanelNames.MainPanel));

            UIManager.instance.ShowPanel(PanelNames.DailyLoginPanel);
            Press("DailyLoginPanel/GetBtn");
            Assert.Equal(1500, Coins);

            UIManager.instance.GetPanel(PanelNames.MainPanel).GetComponent<MainUI>().StartGame(null);
            Assert.True(Shown(PanelNames.DemoRolesPanel));
            DemoWeaponUI.Show(850);
            Press("DemoWeaponPanel1/Start");
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            Press("DemoStartPanel/Start");
            RunUntil(Racing);

            // the right lane's coin line
            LTUIInterface.instance.mInf.HandleSwipe(3);
            RunUntil(() => GameResultUI.instance != null && GameResultUI.instance.gameObject.activeInHierarchy);
            int earned = Coins;
            Assert.Equal(1500 + 3, earned);
            GameResultUI.instance.OnMenu();
            RunUntil(() => SceneManager.GetActiveScene().name == "Menu" && Shown(PanelNames.MainPanel));

            play.Restart().Run(3f);
            Assert.Null(GameObject.Find("CGStartPrefab(Clone)"));
            Assert.True(Shown(PanelNames.MainPanel));
            Assert.Equal(earned, Coins);
            Assert.Equal(1, UIManager.instance.ShowPanel(PanelNames.DailyLoginPanel).GetComponent<DailyLoginPanel>().DailyRewardIndex);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
