/*
 * Two xUnit facts start the game through Play and run the engine loop for set seconds. They drive
 * panels through static Show calls and by invoking button onClick events directly, not by taps,
 * then check UI state after each step. LastTip reads the newest alert tip, so each tip assertion
 * sees the message raised by the click just before it. Each Play sits in a using block, so one run
 * is disposed before the next starts; the second fact runs "iOS" first and then the default
 * platform.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Promotion ads and the iOS extras: the ad SDK has no promotions and no video is
// watched (the iOS restore is in BuildsTests).
public class AdsAndIosTests
{
    /// <summary>
    /// Gives null while the alert tip panel has no children. Otherwise it takes the last child as
    /// the newest tip; with three tips, for example, it reads the Text under child index 2.
    /// </summary>
    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.childCount == 0 ? null : tips.GetChild(tips.childCount - 1).GetComponentInChildren<Text>().text;
        }
    }

    [Fact]
    public void The_roles_screen_shows_no_promotion_and_a_promotions_detail_gets_no_picture()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            Assert.IsType<Impy_GMGSSDK>(GMGSDK.sdkCallback);

            RolesPanel.Show(100, true);
            EngineLoop.Run(0.5f);
            Assert.False(RolesPanel.instance.transform.Find("Ad/Icon").gameObject.activeSelf);
            Assert.False(RolesPanel.instance.transform.Find("AdDetail/Button").gameObject.activeSelf);

            // the detail of a promotion: its picture download fails (no network), the tap jumps
            int jumped = 0;
            GameShowData promotion = new GameShowData { id = 7, img = "http://ads/7.png", title = "推广", clickEvt = pos => jumped = pos };
            // The promotion's clickEvt stores the position it receives, so the later check on
            // jumped shows which ad position OnClickAdButton hands back.
            LTAdDetilUI.Show(LTAdPos.选人界面, promotion);
            EngineLoop.Run(0.5f);
            Assert.Null(LTAdDetilUI.instance.imgBG.texture);
            Assert.Equal("", LTAdDetilUI.instance.textDescribe.text);

            LTAdDetilUI.instance.OnClickAdButton();
            Assert.Equal((int)LTAdPos.选人界面, jumped);
            LTAdDetilUI.instance.OnClose();
            Assert.False(Shown(PanelNames.LTAdDetilUI));
        }
    }

    [Fact]
    public void The_ios_builds_light_atm_gives_no_piece_without_a_video()
    {
        using (Play play = new Play("iOS").Start().Run(3f))
        {
            LightATMPanel.Show();
            LightATMPanel atm = LightATMPanel.instance;
            Assert.True(Shown("LightATMPanel"));
            Assert.Equal("艾斯", atm.nameText.text);
            Assert.Equal("9", atm.countText.text);
            Assert.True(atm.dijiaATMobj.activeSelf);

            // no video watched: a tip, no piece, the hero not won
            atm.videoADButton.GetComponent<Button>().onClick.Invoke();
            // Runs the loop briefly so the tip raised by the click is in place before LastTip
            // reads it.
            EngineLoop.Run(0.2f);
            Assert.Equal("视频未加载完毕或播放失败!", LastTip);
            atm.androidvideoADButton.GetComponent<Button>().onClick.Invoke();
            EngineLoop.Run(0.2f);
            Assert.Equal("视频未加载完毕或播放失败!", LastTip);
            Assert.Equal("9", atm.countText.text);
            Assert.Equal(0, atm.dijiaATMParent.GetComponentsInChildren<FragnentInNineGrid>().Length);
            Assert.Equal(0, LightATMPanel.CurrentUnlockRoleCount);
            Assert.Equal(0, ItemManager.instance.GetItem(101).Count);

            // the next hero comes only after this one
            atm.nextButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(atm.aikesiATMobj.activeSelf && atm.freeGetButton.activeSelf);
            Assert.False(atm.videoADButton.activeSelf);
            // Invoked while the first hero is still locked, so only the unlock tip should follow
            // and nothing should be granted.
            atm.freeGetButton.GetComponent<Button>().onClick.Invoke();
            Assert.Equal("请先解锁迪迦奥特曼！", LastTip);
            atm.nextButton.GetComponent<Button>().onClick.Invoke();
            Assert.True(atm.dijiaATMobj.activeSelf && atm.videoADButton.activeSelf);

            atm.transform.Find("Close").GetComponent<Button>().onClick.Invoke();
            Assert.False(Shown("LightATMPanel"));
        }

        // off iOS the panel closes at once
        using (Play play = new Play().Start().Run(3f))
        {
            // Off iOS the panel is already hidden straight after Show, with no loop run in
            // between.
            LightATMPanel.Show();
            Assert.False(Shown("LightATMPanel"));
        }
    }
}
