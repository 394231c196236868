using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The last equipment screens of issue 6: the weapon and mech gifts and the unlock dialog (J9, J13),
// the weapon upgrade stars (J13), the in-level skill art (J13) and the preview models' animation
// events (J8).
public class EquipmentScreenTests
{
    static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    [Fact]
    public void The_weapon_gift_shows_its_price_and_stays_unpaid_giving_nothing()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            DemoWeaponUI.Show(850);
            DemoWeaponUI.instance.ShowPropGifPanel();
            WeaponGiftPanel gift = UIManager.instance.GetPanel(PanelNames.WeaponGiftPanel).GetComponent<WeaponGiftPanel>();
            Assert.Equal("30元", gift.priceItem.priceLabel.text);
            gift.OnBuyClick();
            play.Run(0.5f);
            Assert.Equal(0, Count(851));
            Assert.True(gift.gameObject.activeSelf);
            // closing sets the label for the server's mode (unset: buy, with its price)
            gift.OnClose();
            Assert.False(gift.gameObject.activeSelf);
            Assert.Equal("立即购买", gift.btnText.text);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_mech_gift_shows_its_price_and_stays_unpaid_giving_nothing()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            DemoWeaponUI.Show(850);
            DemoWeaponUI.instance.ShowArmorGiftPanel();
            ArmorGiftPanel gift = UIManager.instance.GetPanel(PanelNames.ArmorGiftPanel).GetComponent<ArmorGiftPanel>();
            Assert.Equal("30元", gift.priceItem.priceLabel.text);
            Assert.Equal("立即购买", gift.btnText.text);
            gift.OnBuyClick();
            play.Run(0.5f);
            Assert.Equal(0, Count(1101));
            gift.OnClose();
            Assert.False(gift.gameObject.activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void Starting_with_a_weapon_not_owned_asks_to_buy_it_and_buys_it_for_diamonds()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            DemoWeaponUI.Show(851);
            DemoWeaponUI.instance.StartGame();
            UnLockItemUI unlock = UIManager.instance.GetPanel(PanelNames.UnlockItemPanel).GetComponent<UnLockItemUI>();
            Assert.Equal("是否花费20元", unlock.priceLabel.text);
            unlock.OnConfirm();
            play.Run(0.5f);
            Assert.Equal(1, Count(851));
            Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Assert.False(unlock.gameObject.activeSelf);
            // the weapon screen stays; the level stars (Hearts) show the bought weapon's level 1
            Assert.True(DemoWeaponUI.instance.gameObject.activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_weapon_upgrade_panel_lights_one_star_per_level_and_follows_upgrades()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            // as MainUI's "显示武器升级" does
            MainUI.instance.ShowWeaponUI();
            WeaponUpgradePanel panel = WeaponUpgradePanel.instance;
            Assert.Equal(Color.white, panel.stars[0].color);
            Assert.Equal(Color.gray, panel.stars[1].color);

            EquipManagerV2.instance.GetEquipAttribute(850).OnBuyUpgradeCount();
            Assert.Equal(2, ItemManager.instance.GetItem(850).Level);
            Assert.Equal(Color.white, panel.stars[1].color);
            Assert.Equal(Color.gray, panel.stars[2].color);
            panel.OnClose();
            Assert.False(panel.gameObject.activeSelf);
        }
    }

    [Fact]
    public void The_skill_art_shows_the_mechs_skill_in_the_level_then_the_race_goes_on()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            GameLevelsPanel.Show();
            GameLevelsPanel.instance.GetComponentsInChildren<LevelItem>()[0].StartGame();
            UIManager.instance.GetPanel(PanelNames.DemoStartPanel).GetComponent<DemoStartUI>().StartGame();
            for (int i = 0; i < 900 && Master.GameState != GameState.Running; i++)
                EngineLoop.Frame();
            Assert.Equal("Game", SceneManager.GetActiveScene().name);

            Assert.True(LTUIInterface.instance.PauseGame());
            GameSkillPanel skill = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("GameSkillPanel"))).GetComponent<GameSkillPanel>();
            skill.Init(1101);
            Assert.True(skill.armorIms[1].activeSelf);
            Assert.False(skill.armorIms[0].activeSelf);
            Assert.EndsWith("armorSkill2", skill.skillTextImage.sprite.name);
            Assert.Equal(GameState.Pause, Master.GameState);
            play.Run(2.5f);
            Assert.True(skill == null);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_preview_models_animation_events_shake_the_stage_camera()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            DemoWeaponUI.Show(851);
            DemoWeaponUI.instance.OnClickSkill();
            play.Run(0.5f);
            // the role's model got the listener when it played its select animation
            PlayerModelAniListener listener = DemoSceneManager.instance.PrevBox.RolePos.GetComponentInChildren<PlayerModelAniListener>();
            Assert.NotNull(listener);
            Transform cam = DemoSceneManager.instance.scCamera.transform;
            Vector3 at = cam.position;
            listener.ShakeCamera();
            play.Run(0.3f);
            Assert.NotEqual(at, cam.position);
            listener.HideAni();
            listener.ShowAni();
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception") || e.Contains("no receiver"));
        }
    }
}
