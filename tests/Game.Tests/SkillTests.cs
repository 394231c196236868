using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Skills from the HUD's buttons (GameRunPanel's CallRobot, DeviceSkill and WeaponSkill,
// tapped as a player taps them) on stage 5, whose first road carries obstacle group 5
// (Resources/ObstacleGroups/Road_1_1_5): a grow-up box in the left lane (z 60), a stone in the
// middle lane (z 75) and one in the right lane (z 90). Props and skills are refused during the
// first-play tutorial, so these runs are past it.
public class SkillTests
{
    static Play EnterStageFive()
    {
        Play play = Play.EnterStage(5);
        PlayerPrefs.SetInt("IsTutorial", 0);
        Play.RunUntil(Play.Racing);
        return play;
    }

    // the skills come once the opening camera has blended into the race's (z 35)
    static void RunUntilSkillsReady()
    {
        Play.RunUntil(() => SkillManager.Instance.canUseSkill);
    }

    static GameRunUI Hud()
    {
        return UIManager.instance.GetPanel(PanelNames.GameRun).GetComponent<GameRunUI>();
    }

    static void Tap(SkillCdItem button)
    {
        button.GetComponent<Button>().onClick.Invoke();
    }

    [Fact]
    public void The_role_skill_stops_the_race_for_its_cutscene_and_its_wave_clears_the_stone_ahead()
    {
        using (Play play = EnterStageFive())
        {
            RunUntilSkillsReady();
            GameRunUI hud = Hud();
            Assert.True(hud.DeviceSkillBtn.activeSelf);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;

            Tap(hud.DeviceSCItem);
            Assert.True(SkillManager.Instance.isPlayerSkilling);
            Assert.Equal(GameState.Pause, Master.GameState);
            Assert.True(PlayerControl.Instance.character.isInvicinble);
            // the device's cooldown at its level 1 (DeviceConfig LevelCDs 60, 45, 30 …)
            Assert.Equal("60", hud.DeviceSCItem.cdText.text);

            // the cutscene lasts 2 s; its wave (CleanObstacleItem) flies on ahead once the race goes on
            play.Run(1.5f);
            Assert.Equal(GameState.Pause, Master.GameState);
            CleanObstacleItem wave = Object.FindObjectOfType<CleanObstacleItem>();
            Assert.NotNull(wave);
            play.Run(0.6f);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.False(SkillManager.Instance.isPlayerSkilling);
            Assert.False(PlayerControl.Instance.character.isInvicinble);

            // the middle lane's stone is gone before the player gets there
            Play.RunUntil(() => PlayerControl.Instance.transform.position.z > 80f);
            Assert.Equal(full, healthy.HealthyValue);
            // the wave flies 2.5 s
            play.Run(1.2f);
            Assert.Null(Object.FindObjectOfType<CleanObstacleItem>());
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void A_second_skill_is_refused_while_one_plays_and_the_weapon_skill_runs_its_clip()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // the light stick raised to level 3 on the devices screen cools down in 30 s (at level 1, 60)
            DemoDevicePanel.Show(300);
            Play.Press("DemoDevicePanel/Upgrade");
            play.Run(0.5f);
            Play.Press("DemoDevicePanel/Upgrade");
            play.Run(0.5f);
            Assert.Equal(3, ItemManager.instance.GetItem(300).Level);
            play.Enter(5);
            PlayerPrefs.SetInt("IsTutorial", 0);
            Play.RunUntil(Play.Racing);
            RunUntilSkillsReady();
            GameRunUI hud = Hud();
            Tap(hud.DeviceSCItem);
            Assert.Equal("30", hud.DeviceSCItem.cdText.text);
            Tap(hud.WeaponSCItem);
            Assert.False(SkillManager.Instance.isWeaponSkilling);
            Assert.False(hud.WeaponSCItem.IsCd());

            play.Run(2.2f);
            Assert.Equal(GameState.Running, Master.GameState);
            Tap(hud.WeaponSCItem);
            Assert.True(SkillManager.Instance.isWeaponSkilling);
            Assert.Equal(GameState.Pause, Master.GameState);
            // the weapon's cooldown at its level 1 (EquipConfig SkillCDs 20, 19 …)
            Assert.Equal("20", hud.WeaponSCItem.cdText.text);
            // a button in its cooldown does nothing
            Tap(hud.DeviceSCItem);
            Assert.False(SkillManager.Instance.isPlayerSkilling);

            // the clip ends at 95%: the race goes on
            play.Run(1f);
            Assert.False(SkillManager.Instance.isWeaponSkilling);
            Assert.Equal(GameState.Running, Master.GameState);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_newbie_gifts_robot_mount_rides_through_the_stone_for_ten_seconds()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // the menu's newbie gift, paid (the billing stand-in answers paid for a test only), brings the mount
            PaymentManager.instance.paidForTests = true;
            LittleGiftPanel.Show();
            UIManager.instance.GetPanel(PanelNames.LittleGiftPanel).GetComponent<LittleGiftPanel>().OnBuy();
            play.Run(0.5f);
            Assert.Equal(1, ItemManager.instance.GetItem(ItemID.Road).Count);
            play.Enter(5);
            PlayerPrefs.SetInt("IsTutorial", 0);
            Play.RunUntil(Play.Racing);
            GameRunUI hud = Hud();
            Tap(hud.CallRobotSCItem);
            Character character = PlayerControl.Instance.character;
            Assert.True(character.isRide);
            DriverModelController driver = PlayerControl.Instance.playerContainer.GetComponentInChildren<DriverModelController>();
            Assert.NotNull(driver);
            // the button's cooldown: the ride prop's 30 s plus 2
            Assert.Equal("32", hud.CallRobotSCItem.cdText.text);

            // the right lane's stone is knocked away, the rider unhurt
            int full = character.healthy.HealthyValue;
            Play.RunLaneTo(SwipeDir.Right, 95f);
            Assert.Equal(full, character.healthy.HealthyValue);

            play.Run(6f);
            Assert.True(character.isRide);
            play.Run(1.2f);
            Assert.False(character.isRide);
            Assert.Null(PlayerControl.Instance.playerContainer.GetComponentInChildren<DriverModelController>());
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_grow_up_box_grows_the_player_for_three_seconds()
    {
        using (Play play = EnterStageFive())
        {
            Transform model = PlayerControl.Instance.playerModelCtrl.transform;
            Play.RunLaneTo(SwipeDir.Left, 61f);
            Assert.True(PlayerControl.Instance.character.isGrowUp);
            play.Run(1.2f);
            Assert.Equal(Vector3.one * 2f, model.localScale);
            play.Run(3f);
            Assert.False(PlayerControl.Instance.character.isGrowUp);
            Assert.Equal(Vector3.one, model.localScale);
            Play.AssertNoExceptions();
        }
    }
}
