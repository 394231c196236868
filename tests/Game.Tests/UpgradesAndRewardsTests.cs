using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The mech's one-key evolve, the weapon's role, the weapon upgrade panel,
// role upgrades and the fight value, the online reward, the store's super gift
// tip, the roles screen's bottom buttons and the test tips, each through its
// screen's own buttons.
public class UpgradesAndRewardsTests
{
    static int Count(ItemID id) { return ItemManager.instance.GetItem(id).Count; }
    static void Tap(Component screen, string button) { screen.transform.Find(button).GetComponent<Button>().onClick.Invoke(); }
    static string LastTip
    {
        get
        {
            Transform tips = UIManager.instance.AlertTipPanel.transform;
            return tips.GetChild(tips.childCount - 1).GetComponentInChildren<Text>().text;
        }
    }

    [Fact]
    public void The_mech_one_key_evolve_asks_to_top_up_the_diamonds_it_lacks_and_unpaid_stays()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // MainUI's mech button; 25 diamonds against the 20 the game starts with
            ArmorUpgradePanel.Show(1100);
            Tap(ArmorUpgradePanel.instance, "OneKeyEvoBtn");
            EngineLoop.Frame();
            Assert.Equal("钻石不足，是否立即购买?", NoticeUI.instance.labMessage.text);
            Play.Press("NoticeUI/Confirm");
            play.Run(0.5f);
            Assert.Equal(1, UIArmorManager.instance.GetEvoLevel(1100));
            Assert.Equal(1, UIArmorManager.instance.GetArmorLevel(1100));
            Assert.Equal(20, Count(ItemID.Diamond));
        }
    }

    [Fact]
    public void A_weapon_starts_with_its_own_role_and_asks_to_unlock_him()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            DemoWeaponUI.Show(850);
            Play.Press("DemoWeaponPanel1/Next");
            // 艾斯's weapon: bought for diamonds, then its start asks for 艾斯
            Play.Press("DemoWeaponPanel1/Start");
            Play.Press("UnlockItemPanel/Confirm");
            play.Run(0.5f);
            Play.Press("DemoWeaponPanel1/Start");
            Assert.Equal("购买艾斯?", UIManager.instance.GetPanel(PanelNames.UnlockItemPanel).GetComponent<UnLockItemUI>().roleName.text);
        }
    }

    [Fact]
    public void The_weapon_upgrade_panels_button_buys_a_level_for_coins()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // MainUI's "显示武器升级"
            WeaponUpgradePanel.Show(850);
            Tap(WeaponUpgradePanel.instance, "UpgradeBtn");
            Assert.Equal(2, ItemManager.instance.GetItem(850).Level);
            Assert.Equal(800, Count(ItemID.Coin));
            Assert.Equal(Color.white, WeaponUpgradePanel.instance.stars[1].color);
        }
    }

    [Fact]
    public void A_role_property_is_upgraded_for_coins_within_its_unlock_level_and_the_fight_value_grows()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // MainUI's "显示人物升级" (the pause panel's button opens the same panel)
            RoleUpgradePanel.Show(100);
            RolePropertyConfig role = RolePropertyManager.instance.GetRoleProperty(100);
            Tap(RoleUpgradePanel.instance, "Attack");
            Assert.Equal(2, role.GetPropertyLevel((int)RolePropertyId.attack));
            Assert.Equal(900, Count(ItemID.Coin));
            // crit rate unlocks at role level 5; at role level 1 the one-key upgrade has nothing to do
            Tap(RoleUpgradePanel.instance, "CritRate");
            Tap(RoleUpgradePanel.instance, "OneKey");
            Assert.Equal(1, role.GetPropertyLevel((int)RolePropertyId.critRate));
            Assert.Equal(900, Count(ItemID.Coin));
            Tap(RoleUpgradePanel.instance, "Close");
            Assert.False(RoleUpgradePanel.instance.gameObject.activeSelf);

            // the weapon screen opened from the fight panel goes back to it: 5 + 100 × 0.3 + 15
            DemoWeaponUI.Show(850, OpenUIFrom.UIFight);
            Play.Press("DemoWeaponPanel1/Close");
            Assert.Equal("50", UIFightValuePanel.instance.FightValueLbl.text);
            Play.AssertNoExceptions();
        }
    }

    // 泰罗 (role 102) and his weapon bought on the weapons screen (50 + 20 diamonds, 50 of them
    // won before) and picked by its start; in a run the pause panel's upgrade raises his attack for
    // 100 coins and, back in the menu, the fight panel shows his fight value grown: 15 + 100 × 0.3 + 15
    [Fact]
    public void Role_102s_attack_is_upgraded_from_the_pause_panel_and_his_fight_value_grows()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ItemManager.instance.AddItem(ItemID.Diamond, 50);
            DemoWeaponUI.Show(852);
            for (int i = 0; i < 2; i++)
            {
                Play.Press("DemoWeaponPanel1/Start");
                Play.Press("UnlockItemPanel/Confirm");
                play.Run(0.5f);
            }
            Play.Press("DemoWeaponPanel1/Start");
            Assert.Equal(102, GameDataManager.getCurrentRoleId());
            play.Enter(2);
            Play.RunUntil(Play.Racing);
            Play.Press("GameRunPanel/Content/Pause");
            Play.Press("GamePausePanel/Upgrade");
            Tap(RoleUpgradePanel.instance, "Attack");
            Assert.Equal(2, RolePropertyManager.instance.GetRoleProperty(102).GetPropertyLevel((int)RolePropertyId.attack));
            Assert.Equal(900, Count(ItemID.Coin));
            RoleUpgradePanel.instance.OnClose();
            Play.Press("GamePausePanel/Menu");
            Play.RunUntil(() => UIManager.instance.GetPanel(PanelNames.MainPanel)?.activeSelf == true);

            DemoWeaponUI.Show(852, OpenUIFrom.UIFight);
            Play.Press("DemoWeaponPanel1/Close");
            Assert.Equal("60", UIFightValuePanel.instance.FightValueLbl.text);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_online_reward_lights_when_due_and_its_button_claims_it_once()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            Online_Reward_Mananger reward = Online_Reward_Mananger.instance;
            Assert.True(reward.effect.activeSelf);
            reward.GetComponent<Button>().onClick.Invoke();
            EngineLoop.Frame();
            Assert.Equal(1100, Count(ItemID.Coin));
            Assert.False(reward.effect.activeSelf);
            // the next one is due in 10 minutes
            reward.GetComponent<Button>().onClick.Invoke();
            Assert.Equal(1100, Count(ItemID.Coin));
        }
    }

    [Fact]
    public void The_super_gift_tip_the_roles_screens_bottom_buttons_and_the_test_tips_show()
    {
        Play started = new Play();
        // the opening video already seen: the start opens the main menu, which holds the test tips
        LTUIInterface.instance.IsCgStartPlay = true;
        using (Play play = started.Start().Run(2f))
        {
            StoreUI.Show();
            Tap(StoreUI.instance, "Content/SuperGift/Tip");
            Assert.Equal("金币 + 5000", LastTip);
            Play.Press("StorePanel/Close");

            RolesPanel.Show(100, true);
            Transform bottom = RolesPanel.instance.transform.Find("Bottom");
            play.Run(0.5f);
            Assert.InRange(bottom.localPosition.y, -500f, -100f);
            play.Run(1f);
            Assert.Equal(0f, bottom.localPosition.y, 2);

            Input.Press(KeyCode.X);
            play.Run(0.1f);
            Assert.Equal("1--提示信息提示信息！", LastTip);
        }
    }
}
