using UnityEngine;
using Xunit;
using static Play;

// The remote-control build (GAME_BUILD=IPTV) and the iOS build (GAME_BUILD=iOS),
// each run from its start.
public class BuildsTests
{


    [Fact]
    public void The_iptv_build_boots_to_its_menu_and_the_remote_moves_and_presses_its_buttons()
    {
        using (Play play = new Play("IPTV").Start().Run(3f))
        {
            Press(KeyCode.O);
            Assert.True(Shown("IPTV/MainPanel"));
            Assert.NotNull(MainUI.instance);

            // down to VIP, right to the newbie gift, whose panel opens on Enter
            Press(KeyCode.DownArrow);
            Press(KeyCode.RightArrow);
            Press(KeyCode.Return);
            Assert.True(Shown("IPTV/LittleGiftPanel_NotStandard"));
            Press(KeyCode.LeftArrow);
            Press(KeyCode.Return);
            EngineLoop.Frame();
            Assert.False(Shown("IPTV/LittleGiftPanel_NotStandard"));

            // back on the menu: up to start, which opens the roles screen
            Press(KeyCode.UpArrow);
            Press(KeyCode.Return);
            EngineLoop.Run(1f);
            Assert.True(RolesPanel.instance.gameObject.activeSelf);
            Assert.Same(UIManager.instance.GetPanel("IPTV/DemoRolesPanel1"), RolesPanel.instance.gameObject);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_ios_build_sends_a_diamond_shortage_to_the_store_and_asks_before_restoring()
    {
        using (Play play = new Play("iOS").Start().Run(3f))
        {
            Press(KeyCode.O);
            MainUI main = MainUI.instance;
            Assert.True(main.recoveryBtn.activeSelf);
            Assert.False(main.objCloseBtn.activeSelf);

            // 30 diamonds asked, 20 owned: the dialog leads to the store and never answers
            bool? bought = null;
            PayTools.BuyItem(1101, 35, 1, PayPos.SHOP, ok => bought = ok);
            EngineLoop.Frame();
            Assert.Equal("前往商城", NoticeUI.instance.btnText.text);
            Press("NoticeUI/Confirm");
            EngineLoop.Frame();
            Assert.True(Shown("StorePanel_ios"));
            Assert.True(StoreUI.instance.gameObject.activeSelf);
            Assert.Null(bought);

            // the recovery button asks in an iOS alert; its restore finds nothing
            System.IO.TextWriter console = System.Console.Out;
            System.IO.StringWriter log = new System.IO.StringWriter();
            System.Console.SetOut(log);
            try { main.recoveryBtn.GetComponent<UnityEngine.UI.Button>().onClick.Invoke(); }
            finally { System.Console.SetOut(console); }
            Assert.Contains("[ios sdk] alert 恢复功能说明", log.ToString());
            IOSSDKManager.instance.TapAlertButton(0);
            EngineLoop.Frame();
            Assert.Equal(0, PlayerPrefs.GetInt("Restore_Transcation", 0));
            Play.AssertNoExceptions();
        }
    }
}
