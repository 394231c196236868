/*
 * Each test boots the game through the Play helper, opens an equipment screen by its static Show
 * or a manager call, presses its buttons by path, and checks item counts, labels, star colours or
 * the game state. The paid gifts are pressed but stay unpaid, so their counts stay at zero; the
 * weapon unlock instead spends the starting diamonds. Two tests first reach the stage 1 race
 * through RaceStageOne, so the skill art and the summon panel open inside a running level. Most
 * tests end by checking the engine's error log for exception text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The last equipment screens: the weapon and mech gifts and the unlock dialog,
// the weapon upgrade stars, the in-level skill art and the preview models' animation
// events.
public class EquipmentScreenTests
{
    /// <summary>
    /// Reads how many of an item the player owns; the purchase tests use it to see whether a press
    /// gave anything.
    /// </summary>
    static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    // the level map → stage 1 → the race
    static Play RaceStageOne()
    {
        Play play = new Play().Start().Run(3f).Enter();
        // Waiting until the race runs lets callers pause the level or open panels at once.
        RunUntil(Racing);
        return play;
    }

    [Fact]
    public void The_weapon_gift_shows_its_price_and_stays_unpaid_giving_nothing()
    {
        using (Play play = new Play().Start().Run(3f))
        {
            DemoWeaponUI.Show(850);
            Press("DemoWeaponPanel1/PropGift");
            WeaponGiftPanel gift = UIManager.instance.GetPanel(PanelNames.WeaponGiftPanel).GetComponent<WeaponGiftPanel>();
            Assert.Equal("30元", gift.priceItem.priceLabel.text);
            Press("WeaponGiftPanel/Buy");
            // Half a second of play gives any payment callback time to land before the count is
            // read.
            play.Run(0.5f);
            // A count of zero, with the panel still open, shows that the Buy press gave nothing.
            Assert.Equal(0, Count(851));
            Assert.True(gift.gameObject.activeSelf);
            // closing sets the label for the server's mode (unset: buy, with its price)
            Press("WeaponGiftPanel/Close");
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
            Press("DemoWeaponPanel1/ArmorGift");
            ArmorGiftPanel gift = UIManager.instance.GetPanel(PanelNames.ArmorGiftPanel).GetComponent<ArmorGiftPanel>();
            Assert.Equal("30元", gift.priceItem.priceLabel.text);
            Assert.Equal("立即购买", gift.btnText.text);
            Press("ArmorGiftPanel/Buy");
            play.Run(0.5f);
            Assert.Equal(0, Count(1101));
            Press("ArmorGiftPanel/Close");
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
            Press("DemoWeaponPanel1/Start");
            UnLockItemUI unlock = UIManager.instance.GetPanel(PanelNames.UnlockItemPanel).GetComponent<UnLockItemUI>();
            // The price is 20 diamonds; after Confirm the diamond count is 0 and weapon 851's
            // count is 1, so the 20 starting diamonds are spent exactly: 20 − 20 = 0.
            Assert.Equal("是否花费20钻石", unlock.priceLabel.text);
            Press("UnlockItemPanel/Confirm");
            play.Run(0.5f);
            Assert.Equal(1, Count(851));
            Assert.Equal(0, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            Assert.False(unlock.gameObject.activeSelf);
            // bought: the weapon screen stays
            Assert.True(DemoWeaponUI.instance.gameObject.activeSelf);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_weapon_upgrade_panel_lights_one_star_per_level_and_follows_upgrades()
    {
        Play started = new Play();
        // the opening CG already seen: the start opens the main menu
        LTUIInterface.instance.IsCgStartPlay = true;
        using (Play play = started.Start().Run(3f))
        {
            // MainUI's "显示武器升级" (its context menu)
            UIManager.instance.GetPanel(PanelNames.MainPanel).GetComponent<MainUI>().ShowWeaponUI();
            WeaponUpgradePanel panel = WeaponUpgradePanel.instance;
            // At level 1 only star 0 is white; star 1 onward is gray.
            Assert.Equal(Color.white, panel.stars[0].color);
            Assert.Equal(Color.gray, panel.stars[1].color);

            // One upgrade raises weapon 850 from level 2's predecessor 1 to 2, and the open panel
            // repaints at once: stars 0 and 1 are white, star 2 stays gray, so level n lights
            // stars 0 to n−1.
            EquipManagerV2.instance.GetEquipAttribute(850).OnBuyUpgradeCount();
            Assert.Equal(2, ItemManager.instance.GetItem(850).Level);
            Assert.Equal(Color.white, panel.stars[1].color);
            Assert.Equal(Color.gray, panel.stars[2].color);
            Press("WeaponUpgradePanel/Close");
            Assert.False(panel.gameObject.activeSelf);
        }
    }

    [Fact]
    public void The_skill_art_shows_the_mechs_skill_in_the_level_then_the_race_goes_on()
    {
        using (Play play = RaceStageOne())
        {
            // nothing in the tree opens it yet: the paused level gets the view as its caller would
            Assert.True(LTUIInterface.instance.PauseGame());
            GameSkillPanel skill = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("GameSkillPanel"))).GetComponent<GameSkillPanel>();
            skill.Init(1101);
            // For mech 1101 the second mech image and the "armorSkill2" art are shown.
            Assert.True(skill.armorIms[1].activeSelf);
            Assert.False(skill.armorIms[0].activeSelf);
            Assert.EndsWith("armorSkill2", skill.skillTextImage.sprite.name);
            Assert.Equal(GameState.Pause, Master.GameState);
            // After 2.5 s the view has destroyed itself, so its reference compares equal to null,
            // and the game state is back to Running.
            play.Run(2.5f);
            Assert.True(skill == null);
            Assert.Equal(GameState.Running, Master.GameState);
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void The_mech_model_in_the_call_panel_carries_the_animation_events()
    {
        using (Play play = RaceStageOne())
        {
            // the summon panel's mech plays its select animation: its animator gets the listener
            CallArmorPanel.Show(false);
            // The mech model is looked up under the panel's ArmorPos, and its listener sits beside
            // its Animator, so that animator's events have a receiver.
            Transform armorPos = UIManager.instance.GetPanel(PanelNames.CallArmorPanel).transform.Find("ArmorPos");
            PlayerModelAniListener listener = armorPos.GetComponentInChildren<PlayerModelAniListener>();
            Assert.NotNull(listener.GetComponent<Animator>());
            // the events the mech's animations fire
            listener.HideAni();
            listener.ShowAni();
            listener.ShaderAniOver();
            listener.ShakeCamera();
            play.Run(0.5f);
            // The check also fails on Unity's "no receiver" message for an animation event.
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception") || e.Contains("no receiver"));
        }
    }
}
