/*
 * Each test starts the game with Started, which sets the opening-video flag before Start so the
 * boot goes straight to the main menu. It then presses buttons by path and checks panels, sound
 * flags and coin totals. The reward-order test restarts the same Play several times, so saved
 * coins carry across restarts while the scenes are rebuilt.
 */
using UnityEngine;
using Xunit;

// The main menu hub (MainUI) and the start-up reward orders it grants (MissionOrderLogic).
public class MainMenuTests
{
    static int Coins { get { return ItemManager.instance.GetItem(ItemID.Coin).Count; } }

    static Play Started()
    {
        Play play = new Play();
        // The flag has to be set before Start: it marks the opening video as seen, so the menu
        // opens without it.
        LTUIInterface.instance.IsCgStartPlay = true;
        return play.Start().Run(3f);
    }

    [Fact]
    public void The_hub_switches_the_sound_opens_help_and_service_and_starts_with_the_roles_panel()
    {
        using (Play play = Started())
        {
            MainUI main = UIManager.instance.GetPanel(PanelNames.MainPanel).GetComponent<MainUI>();
            Assert.Same(MainUI.instance, main);
            // on Android: the exit button, no iOS recovery; the newbie gift is still on offer
            Assert.True(main.objCloseBtn.activeSelf);
            Assert.False(main.recoveryBtn.activeSelf);
            Assert.True(main.objNewbieGiftBtn.activeSelf);

            // The Setup panel has to be opened before its Sound button can be pressed.
            Play.Press("MainPanel/SetupBtn");
            Play.Press("MainPanel/Setup/Sound");
            Assert.False(MusicManager.instance.IsMusicOn);
            Assert.True(LTUIInterface.instance.IsMute);
            // A second press turns the sound back on and unmutes the bridge.
            Play.Press("MainPanel/Setup/Sound");
            Assert.True(MusicManager.instance.IsMusicOn);
            Assert.False(LTUIInterface.instance.IsMute);

            Play.Press("MainPanel/Setup/Help");
            Assert.True(UIManager.instance.GetPanel(PanelNames.HelpPanel).activeSelf);
            Play.Press("MainPanel/Setup/Kefu");
            Assert.True(UIManager.instance.GetPanel(PanelNames.KefuPanel).activeSelf);
            Play.Press("MainPanel/NewbieGiftBtn");
            Assert.True(UIManager.instance.GetPanel(PanelNames.LittleGiftPanel).activeSelf);

            Play.Press("MainPanel/StartBtn");
            Assert.False(main.gameObject.activeSelf);
            Assert.True(UIManager.instance.GetPanel(PanelNames.DemoRolesPanel).activeSelf);
            Assert.Equal(GameModel.NormalType, LTUIInterface.instance.gameModel);
            Assert.False(LTUIInterface.instance.isWidthModel);
            // Only logged errors containing "Exception" fail the test.
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_menu_stage_shows_its_normal_background_and_hides_with_its_models_cleared()
    {
        using (Play play = Started())
        {
            UIDemo1SceneMgr stage = UIDemo1SceneMgr.instance;
            Assert.True(stage.objNormalBG.activeSelf);
            Assert.False(stage.objIptvBG.activeSelf);
            RolesPanel.Show(101, true);
            play.Run(1f);
            Transform playerPos = DemoSceneManager.instance.playerPos.transform;
            Assert.Equal(1, playerPos.childCount);

            // entering a level hides the stage (LoadGameSceneUI)
            stage.SetVisible(false);
            // One frame runs so the hide can take effect; the stage is then inactive and the model
            // under playerPos is gone, so the child count goes from 1 to 0.
            EngineLoop.Frame();
            Assert.False(stage.gameObject.activeSelf);
            Assert.Equal(0, playerPos.childCount);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Reward_orders_the_SDK_sent_are_granted_at_the_next_menu_and_only_once()
    {
        // none saved: nothing granted
        using (Play play = Started())
        {
            int coins = Coins;
            // With no order saved, a restart leaves the coin total unchanged.
            play.Restart().Run(3f);
            Assert.Equal(coins, Coins);

            // the SDK sends an order (reward 1: 10000 coins a unit) while the boot scene runs
            play.Restart();
            // The order is sent after Restart and before Run, so it arrives during the boot scene.
            // It maps reward 1 to 2 units: 2 × 10000 = 20000 coins.
            GameObject.Find("MissionOrderLogic").SendMessage("MissionOrders", "{\"1\":2}");
            play.Run(3f);
            Assert.Equal(coins + 20000, Coins);

            // the next start clears what the SDK sent before
            play.Restart().Run(3f);
            Assert.Equal(coins + 20000, Coins);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }
}
