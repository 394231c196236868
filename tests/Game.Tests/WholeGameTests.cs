using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The whole game once from the first start, on the phone build's buttons: the opening video, the
// menu, the check-in, a stage chosen through the roles and weapon screens, the race with a pause to
// the road's end, the result, the menu; then a restart keeps what was earned.
public class WholeGameTests
{

    static int Coins { get { return ItemManager.instance.GetItem(ItemID.Coin).Count; } }

    [Fact]
    public void A_first_play_goes_from_the_boot_through_a_stage_and_back_by_the_phones_buttons_and_keeps_its_rewards()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            // the opening video to its end, then the menu's check-in
            RunUntil(() => Shown(PanelNames.MainPanel), 600);
            Press("MainPanel/QirBtn");
            Press("DailyLoginPanel/GetBtn");
            Assert.Equal(1500, Coins);

            // start → the roles → the weapon screen → its start → the map's stage 1 → the start panel's start
            Press("MainPanel/StartBtn");
            Assert.True(Shown(PanelNames.DemoRolesPanel));
            Press("DemoRolesPanel1/Bottom/WeaponBtn");
            Press("DemoWeaponPanel1/Start");
            Assert.True(Shown(PanelNames.GameLevelsPanel));
            MapItem(1).GetComponent<UnityEngine.UI.Button>().OnPointerClick(null);
            Press("DemoStartPanel/Start");

            // the race: the tutorial's left lane, its prompt's right swipe just before the monster (the
            // shoot mode's trigger between the lanes), then, the tutorial over, pause and continue
            RunLaneTo(SwipeDir.Left, 58f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Right);
            RunUntil(() => !LTUIInterface.instance.mInf.isTutorial());
            Press("GameRunPanel/Content/Pause");
            Assert.Equal(GameState.Pause, Master.GameState);
            Press("GamePausePanel/Continue");
            RunUntil(ResultShown, 1200);
            Assert.Equal(3, ModelLevelManager.instance.getLevelStarNumer(1));
            int earned = Coins;
            // the monster's 3 coins, the level's reward (50) and the stars' (100, 200)
            Assert.Equal(1500 + 3 + 50 + 300, earned);
            Press("GameResultPanel/Close");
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
