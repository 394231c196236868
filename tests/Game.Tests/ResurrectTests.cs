using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// Death in a level and the revive screen (GameRessurectPanel); the VIP's free revive and a
// VIP kept across starts.
public class ResurrectTests
{
    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.childCount == 0 ? null : tips.GetChild(tips.childCount - 1).GetComponentInChildren<Text>().text;
        }
    }

    // racing, a hit of the player's whole health: the revive screen
    static GameRessurectPanel Die()
    {
        RunUntil(Racing);
        Healthy healthy = PlayerControl.Instance.character.healthy;
        Assert.True(healthy.OnHurt(healthy.HealthyValue, 1f, PlayerControl.Instance));
        GameObject panel = UIManager.instance.GetPanel(PanelNames.GameResurrectPanel);
        Assert.True(panel.activeSelf);
        return panel.GetComponent<GameRessurectPanel>();
    }

    static void Tap(GameRessurectPanel panel, string button)
    {
        panel.transform.Find(button).GetComponent<Button>().onClick.Invoke();
    }

    // stage 7 run in the middle lane, no tap: the boss's bombs and its robots' throws take the
    // three hearts (the role's blood 3, hpScale points each) and the revive screen is offered
    [Fact]
    public void A_runner_who_neither_dodges_nor_taps_on_stage_7_dies_and_is_offered_the_revive()
    {
        using (Play play = EnterStage(7))
        {
            RunUntil(() => GameRunUI.instance != null && GameRunUI.instance.gameObject.activeInHierarchy);
            Assert.Equal(9, PlayerControl.Instance.character.healthy.HealthyValue);
            Assert.All(GameRunUI.instance.RoleHp, h => Assert.True(h.gameObject.activeSelf));
            RunUntil(() => Master.GameState == GameState.Die, 3000);
            Assert.True(PlayerControl.Instance.character.isDead);
            Assert.All(GameRunUI.instance.RoleHp, h => Assert.True(!h.gameObject.activeSelf || h.fillAmount == 0));
            Assert.True(UIManager.instance.GetPanel(PanelNames.GameResurrectPanel).activeSelf);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_player_who_dies_and_gives_up_gets_the_failed_result()
    {
        using (Play play = EnterStage())
        {
            GameRessurectPanel panel = Die();
            Assert.False(panel.FreeResurrectBtn.activeSelf);
            Tap(panel, "GiveUp");
            Assert.False(panel.gameObject.activeSelf);
            Assert.True(GameResultUI.instance.failObj.activeSelf);
            Assert.False(GameResultUI.instance.sucessObj.activeSelf);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_VIP_kept_after_a_restart_revives_free_once_a_day_then_the_paid_revive_stays_unpaid()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            // O ends the opening video; the main menu's VIP button, then the VIP screen's buy (a test's own payment)
            Input.Press(KeyCode.O);
            play.Run(0.2f);
            Input.Release(KeyCode.O);
            PaymentManager.instance.paidForTests = true;
            Press("MainPanel/VipBtn");
            Press("VipShowPanel/Get");
            play.Run(0.2f);
            PaymentManager.instance.paidForTests = false;

            play.Restart().Run(2f);
            Assert.Equal(1, VipManager.instance.getVipLevel());
            Assert.Equal(30, VipManager.instance.getVipRemainTime());

            play.Enter();
            GameRessurectPanel panel = Die();
            Assert.True(panel.FreeResurrectBtn.activeSelf);
            Assert.False(panel.PayResurrectBtn.activeSelf);
            Tap(panel, "Free");
            Assert.False(panel.gameObject.activeSelf);
            Assert.False(PlayerControl.Instance.character.isDead);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.Equal(1, VipManager.instance.TodayFreeResurrectCount);

            // past the revive's 3 s of invincibility, a second death the same day: only the paid
            // revive, and unpaid the player stays dead
            play.Run(3.5f);
            panel = Die();
            Assert.False(panel.FreeResurrectBtn.activeSelf);
            Assert.True(panel.PayResurrectBtn.activeSelf);
            Tap(panel, "Pay");
            play.Run(0.2f);
            Assert.Equal("复活失败！", LastTip);
            Assert.True(panel.gameObject.activeSelf);
            Assert.True(PlayerControl.Instance.character.isDead);
            AssertNoExceptions();
        }
    }
}
