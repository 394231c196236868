using UnityEngine;
using Xunit;

// Roles, mechs, weapons and devices (002, 007): the tables the boot loads, upgrading a mech, a
// weapon and a role's properties, and the screens that buy them.
public class GearTests
{
    [Fact]
    public void The_boot_loads_the_role_bullet_mech_device_and_skill_tables()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // Roles: five roles, the first owned, with their level rows
            Assert.Equal(5, RoleManager.instance.GetRoleCount());
            Assert.True(RoleManager.instance.IsRoleUnlock(0));
            Assert.Equal(4, RoleManager.instance.GetLockedRoleIds().Count);
            Assert.Equal(3f, RoleManager.instance.getRoleLevelAttr(100, 2).blood);
            // Bullet and mech stats per level
            Assert.Equal(4, RoleBulletPropertyManager.instance.GetBulletPropertyConfig(100, 2).bulletNumber);
            Assert.Null(MechPropertyManager.instance.GetMechPropertyConfig(1100, 9));
            // Devices: role 100's device at level 1 has the first CD; 2 and 302 are one device
            Assert.Equal(60, DeviceManager.instance.GetCurDeviceCD());
            Assert.Equal(302, DeviceManager.instance.GetDeviceConfig(2).m_DeviceId);
            Assert.False(DeviceManager.instance.IsAllDeviceGot());
            // Weapon skills
            Assert.Equal("技能3", UISkillManager.instance.GetSkillConfig(3).skillName);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void A_mech_levels_up_with_coins_evolves_with_diamonds_and_stops_at_its_top()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            UIArmorManager armor = UIArmorManager.instance;
            // three upgrades of 100 coins fill level 1's count
            for (int i = 0; i < 3; i++)
                armor.OnBuyUpgradeCount(1100, PayPos.MechinaPanel);
            Assert.Equal(2, armor.GetArmorLevel(1100));
            Assert.Equal(0, armor.GetUpgradeCount(1100));
            Assert.Equal(700, ItemManager.instance.GetItem(ItemID.Coin).Count);

            // too few coins: the shortfall goes to payment, which stays unpaid
            ItemManager.instance.UseItem(ItemID.Coin, 700);
            armor.OnBuyUpgradeCount(1100, PayPos.MechinaPanel);
            EngineLoop.Frame();
            Assert.Equal(0, armor.GetUpgradeCount(1100));

            // at stage 1's cap (level 5) the next step is evolving, for 10 diamonds
            PlayerUtils.Save("UIWeaponLevel1100", 5);
            Assert.True(armor.IsEvolve(1100));
            armor.OnBuyEvoLevel(1100, PayPos.MechinaPanel);
            Assert.Equal(6, armor.GetArmorLevel(1100));
            Assert.Equal(2, armor.GetEvoLevel(1100));
            Assert.Equal(10, ItemManager.instance.GetItem(ItemID.Diamond).Count);

            Assert.False(armor.IsCurWeaponMaxLevel());
            PlayerUtils.Save("UIWeaponLevel1100", 15);
            Assert.True(armor.IsCurWeaponMaxLevel());
        }
    }

    [Fact]
    public void A_weapon_levels_up_inside_its_tier_then_evolves_and_one_key_waits_for_payment()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            EquipAttribute weapon = EquipManagerV2.instance.GetEquipAttribute(850);
            for (int i = 0; i < 5; i++)
                weapon.OnBuyUpgradeCount();
            // level 5 ends tier 1: upgrading stops there, evolving goes on
            Assert.Equal(5, weapon.Level);
            Assert.Equal(200, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.True(EquipManagerV2.instance.IsEquipEvolvable(850));
            weapon.AddEvoLevel(PayPos.G_WeaponPanel);
            Assert.Equal(6, weapon.Level);
            Assert.Equal(2, weapon.m_EvoLevel);

            // one-key costs 40 diamonds; with 10 left it goes to payment and stays as it was
            weapon.OneKeyUpgradeEquip(PayPos.G_WeaponPanel);
            EngineLoop.Frame();
            Assert.Equal(6, weapon.Level);
        }
    }

    // the weapon screen's one-key imbue takes the weapon to its top imbue; there its buttons hide
    [Fact]
    public void The_one_key_imbue_reaches_the_top_and_its_buttons_hide_there()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ItemManager.instance.AddItem(ItemID.Diamond, 100);
            DemoWeaponUI.Show(850);
            Play.Press("DemoWeaponPanel1/ImbueTab");
            Play.Press("DemoWeaponPanel1/ModelImbue/OneKeyImbueTop");
            play.Run(1f);
            Assert.True(EquipManagerV2.instance.IsImbueMax(850));
            int diamonds = ItemManager.instance.GetItem(ItemID.Diamond).Count;

            Transform view = DemoWeaponUI.instance.transform;
            Assert.False(view.Find("ModelImbue/OneKeyImbueTop").gameObject.activeInHierarchy);
            Assert.False(view.Find("ModelImbueButtom/OneKeyImbueBott").gameObject.activeInHierarchy);
            Play.Press("DemoWeaponPanel1/Close");
            Assert.False(view.Find("ModelImbue").gameObject.activeSelf);
            Assert.Equal(diamonds, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void Role_experience_raises_the_role_level_and_property_upgrades_follow_their_counts()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            RolePropertyConfig role = RolePropertyManager.instance.GetRoleProperty(100);
            RolePropertyManager.instance.AddExerperience(2500);
            // level 1 needs 1100, level 2 needs 1200: 200 left at level 3
            Assert.Equal(3, RolePropertyManager.instance.GetRoleLevel());
            Assert.Equal(200, RolePropertyManager.instance.GetExperence());

            role.AddUpgradeCount(1, (int)RolePropertyId.attack);
            role.AddUpgradeCount(1, (int)RolePropertyId.attack);
            Assert.Equal(3, role.GetPropertyLevel((int)RolePropertyId.attack));
            // at level 3 one step is not yet enough for level 4 (it needs 2)
            role.AddUpgradeCount(1, (int)RolePropertyId.attack);
            Assert.Equal(3, role.GetPropertyLevel((int)RolePropertyId.attack));

            // one-key: every unlocked property goes to the role level for 80% of the summed price
            int price = role.GetOneKeyUpgradePrice();
            Assert.True(role.OnekeyUpgradeProperty(100, PayPos.MechinaPanel));
            Assert.True(role.IsAllPropertyMaxLevel());
            Assert.Equal(1000 - (int)(price * 0.8f), ItemManager.instance.GetItem(2).Count);
            Assert.Equal(5 + (int)(price * 0.3f + 15), role.FightValue);
            // nothing left to upgrade: nothing is charged
            Assert.False(role.OnekeyUpgradeProperty(100, PayPos.MechinaPanel));
        }
    }

    [Fact]
    public void The_buy_panel_buys_a_mech_for_its_price_and_the_vip_models_come_from_the_roles()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            BuyItemPanel.Show(1101);
            Play.Press("BuyItemPanel/Buy");
            EngineLoop.Frame();
            Assert.Equal(0, ItemManager.instance.GetItem(1101).Count);
            Assert.True(UIManager.instance.GetPanel(PanelNames.BuyItemPanel).activeSelf);

            // with the 60 diamonds it costs, the mech is bought and the panel closes
            ItemManager.instance.AddItem(ItemID.Diamond, 40);
            Play.Press("BuyItemPanel/Buy");
            EngineLoop.Frame();
            Assert.Equal(1, ItemManager.instance.GetItem(1101).Count);
            Assert.False(UIManager.instance.GetPanel(PanelNames.BuyItemPanel).activeSelf);

            // VipManager reaches the role models through VipImp
            Assert.NotNull(VipManager.instance.GetModelById(101));
            Assert.Null(VipManager.instance.GetModelById(300));
        }
    }
}
