using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menu's 3D preview stage and the screens over it: weapons, devices, pets,
// the skill preview with buy, mechs and the VIP panel.
public class PreviewTests
{
    static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }
    static int Count(ItemID itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    [Fact]
    public void The_roles_screen_puts_the_role_on_the_stage_and_the_stage_turns_it()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // back from a screen to the roles (as DemoWeaponUI.OnClose does)
            RolesPanel.Show(101, true);
            play.Run(1f);
            Transform playerPos = DemoSceneManager.instance.playerPos.transform;
            Assert.Equal("PlayerPrefab2(Clone)", playerPos.GetChild(0).name);
            // the roles screen got the model's animator: the select animation of role 2
            Assert.True(RolesPanel.instance.roleAnimCtl.animator.GetCurrentAnimatorStateInfo(0).IsName("UISelect2"));

            // a step turn of 36 degrees, done over the frames
            DemoSceneManager.instance.rotateModel(true);
            play.Run(2f);
            Assert.Equal(216f, playerPos.localEulerAngles.y, 0);
            // the pet's anchor bobs
            Assert.NotEqual(0f, DemoSceneManager.instance.petPos.localPosition.y);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_weapon_screen_upgrades_the_owned_weapon_and_buys_the_next_with_diamonds()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            DemoWeaponUI.Show(850);
            DemoWeaponUI weapons = DemoWeaponUI.instance;
            Assert.Equal("850", DemoSceneManager.instance.weaponPos.transform.GetChild(0).name);
            Play.Press("DemoWeaponPanel1/Upgrade");
            Assert.Equal(2, ItemManager.instance.GetItem(850).Level);
            Assert.Equal(800, Count(ItemID.Coin));
            // the new star flies to its place, then the stars show level 2
            play.Run(1f);
            Assert.EndsWith("wq_xing1", weapons.LevelStarts.transform.FindChild("2").GetComponent<Image>().sprite.name);
            Assert.EndsWith("wq_xing0", weapons.LevelStarts.transform.FindChild("3").GetComponent<Image>().sprite.name);

            // the next weapon is not owned: its buy page, 20 diamonds
            Play.Press("DemoWeaponPanel1/Next");
            Assert.True(weapons.BtnBuy.activeSelf);
            Play.Press("DemoWeaponPanel1/BtnBuy");
            play.Run(0.5f);
            Assert.Equal(1, Count(851));
            Assert.Equal(0, Count(ItemID.Diamond));
            // the page asks the ad SDK for its video slot 9, which the game logs as an error
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_device_screen_upgrades_with_coins_and_one_key_max_waits_for_payment()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            DemoDevicePanel.Show(300);
            DemoDevicePanel devices = DemoDevicePanel.instance;
            Assert.Equal("60秒", devices.CurCd.text);
            Play.Press("DemoDevicePanel/Upgrade");
            Assert.Equal(2, ItemManager.instance.GetItem(300).Level);
            Assert.Equal(800, Count(ItemID.Coin));
            Assert.Equal("45秒", devices.CurCd.text);

            // one-key max costs 30 diamonds; with 20 it goes to payment and stays unpaid
            Play.Press("DemoDevicePanel/Bottom");
            play.Run(0.5f);
            Assert.Equal(2, ItemManager.instance.GetItem(300).Level);

            // the next device is not owned: its buy page
            Play.Press("DemoDevicePanel/Next");
            Assert.True(devices.BtnBuy.activeSelf);
            Assert.False(devices.BtnUpgrade.activeSelf);
        }
    }

    [Fact]
    public void The_pet_screen_buys_a_pet_takes_it_along_and_upgrades_it()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ItemManager.instance.AddItem(ItemID.Coin, 2000);
            PetChooseUI.Show(31);
            PetChooseUI pets = PetChooseUI.instance;
            Assert.True(pets.BtnBuy.activeSelf);
            Assert.NotNull(DemoSceneManager.instance.petPos.GetChild(0).GetComponent<PetAnimsCtrl>());

            Play.Press("PetChoosePanel/BtnBuy");
            Assert.Equal(1, Count(31));
            Assert.Equal(1000, Count(ItemID.Coin));
            Assert.True(pets.BtnUpgrade.activeSelf);

            // the bought pet goes along at once; the boat button takes it off again
            Assert.Equal(31, PetManager.SharedPetManager().GetSelectedPetId());
            Play.Press("PetChoosePanel/Boat");
            Assert.Equal(-1, PetManager.SharedPetManager().GetSelectedPetId());

            // level 2 is a star: it flies to its place, then the first skill shows its upgrade
            Play.Press("PetChoosePanel/Upgrade");
            Assert.Equal(2, ItemManager.instance.GetItem(31).Level);
            Assert.Equal(900, Count(ItemID.Coin));
            play.Run(1f);
            Assert.True(pets.SkillItems[0].UpEffect.activeSelf);

            // the next pet's model is not downloaded: its picture and the download part; with no
            // internet the download is refused with a tip
            Play.Press("PetChoosePanel/Next");
            Assert.True(pets.DownloadPart.activeSelf);
            int tips = UIManager.instance.AlertTipPanel.transform.childCount;
            Play.Press("PetChoosePanel/DownloadPart");
            Assert.Equal(tips + 1, UIManager.instance.AlertTipPanel.transform.childCount);
        }
    }

    [Fact]
    public void The_weapon_skill_preview_plays_on_the_stage_and_buying_there_goes_back_to_the_weapon()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            DemoWeaponUI.Show(851);
            Play.Press("DemoWeaponPanel1/Skill");
            play.Run(0.5f);
            PreviewBox box = DemoSceneManager.instance.PrevBox;
            Assert.Equal("PlayerPrefab2(Clone)", box.RolePos.GetChild(0).name);
            Assert.NotNull(box.ObstaclePos[0].GetComponentInChildren<UIObstacleCtr>());

            // bought from the preview: it closes and the weapon screen shows the owned weapon
            ItemManager.instance.AddItem(ItemID.Diamond, 10);
            Play.Press("PreviewPanel/BuyBtn");
            play.Run(0.5f);
            Assert.Equal(1, Count(851));
            Assert.Null(UIManager.instance.GetPanel(PanelNames.PreviewPanel));
            Assert.Equal(0, box.RolePos.childCount);
            Assert.True(DemoWeaponUI.instance.UpgradeBtns.activeSelf);
        }
    }

    [Fact]
    public void The_mech_screen_fills_the_upgrade_count_and_raises_the_level()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // as MainUI's mech button does
            ArmorUpgradePanel.Show(1100);
            ArmorUpgradePanel armor = ArmorUpgradePanel.instance;
            Assert.Equal("Mech1_1(Clone)", armor.armorPos.GetChild(0).name);
            Assert.Equal("10", armor.damageText.text);
            Assert.Equal("0/3", armor.upgradeText.text);
            Play.Press("ArmorUpgradePanel/Upgrade");
            Assert.Equal("1/3", armor.upgradeText.text);
            Play.Press("ArmorUpgradePanel/Upgrade");
            Play.Press("ArmorUpgradePanel/Upgrade");
            Assert.Equal("20", armor.damageText.text);
            Assert.Equal("5", armor.critText.text);
            Assert.Equal(700, Count(ItemID.Coin));
        }
    }

    [Fact]
    public void The_vip_panel_shows_the_first_level_and_buying_it_stays_unpaid_unless_paid()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // as MainUI's VIP button does
            VipShowPanel.Show("MainUI页面");
            VipShowPanel vip = VipShowPanel.instance;
            Assert.Equal("VIP", vip.vipName.text);
            Assert.Equal("购买", vip.btnLabel.text);
            Assert.Equal(2, vip.dailyRewardGrid.childCount);
            Assert.Equal("金币加成10%", vip.vipAttributes[0].text);
            Assert.Equal("30元", vip.priceItem.priceLabel.text);
            Assert.Equal("艾斯", vip.CurModelName.text);

            Play.Press("VipShowPanel/Get");
            play.Run(0.2f);
            Assert.Equal(0, VipManager.instance.getVipLevel());

            // paid (a test's own answer): VIP 1, the featured role, then today's reward
            PaymentManager.instance.paidForTests = true;
            Play.Press("VipShowPanel/Get");
            play.Run(0.2f);
            Assert.Equal(1, VipManager.instance.getVipLevel());
            Assert.Equal(1, Count(101));
            Assert.Equal("领取", vip.btnLabel.text);
            int coins = Count(ItemID.Coin);
            Play.Press("VipShowPanel/Get");
            Assert.Equal(coins + 500, Count(ItemID.Coin));
            play.Run(1.5f);
            Assert.Equal("已领取", vip.btnLabel.text);
        }
    }

    [Fact]
    public void A_screen_closes_back_to_the_roles_with_its_role_and_the_slots_past_the_ends_show_the_gift()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // device 302 belongs to role 102
            DemoDevicePanel.Show(302);
            Play.Press("DemoDevicePanel/Close");
            play.Run(1f);
            Assert.False(DemoDevicePanel.instance.gameObject.activeSelf);
            Assert.True(RolesPanel.instance.gameObject.activeSelf);
            Assert.Equal("PlayerPrefab3(Clone)", DemoSceneManager.instance.playerPos.transform.GetChild(0).name);

            // the slot before the first device is the devices' gift, for money: unpaid; closing
            // it goes back to the first role
            DemoDevicePanel.Show(299);
            DemoDevicePanel devices = DemoDevicePanel.instance;
            Assert.True(devices.DeviceGift.activeSelf);
            Assert.Equal("30元", devices.GiftPrice.priceLabel.text);
            Play.Press("DemoDevicePanel/DeviceGift/Buy");
            play.Run(0.5f);
            Assert.Equal(0, Count(301));
            Play.Press("DemoDevicePanel/Close");
            play.Run(1f);
            Assert.Equal("PlayerPrefab1(Clone)", DemoSceneManager.instance.playerPos.transform.GetChild(0).name);
        }
    }
}
