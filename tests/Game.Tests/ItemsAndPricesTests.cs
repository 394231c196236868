/*
 * Drives the item and payment code in a started game to check purchases by price id, an upgrade,
 * item use, config loading and config-string parsing. Each fact opens a Play in a using block and
 * advances the engine with Run or EngineLoop.Frame before it reads callbacks and counts. The
 * expected numbers rest on a start of 1000 coins and 20 diamonds, as the checks after Start show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Buying and upgrading by price id, config strings, and the items, saves and configs
// they rest on.
public class ItemsAndPricesTests
{
    /// <summary>
    /// Item id that is bought and upgraded in these tests; ItemManager keeps its count and level.
    /// </summary>
    const int Weapon = 1101;

    /// <summary>
    /// Buys one unit and runs a single frame. The result stays null if the callback has not fired
    /// by then, so a pending purchase reads differently from a refused one.
    /// </summary>
    static bool? Buy(int itemId, int priceId)
    {
        bool? result = null;
        PayTools.BuyItem(itemId, priceId, 1, PayPos.SHOP, ok => result = ok);
        EngineLoop.Frame();
        return result;
    }

    [Fact]
    public void An_item_bought_with_enough_coins_costs_them_and_is_kept_after_a_restart()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            Assert.True(Buy(Weapon, 1));
            // 1000 coins at the start and 700 left means price 1 costs 300.
            Assert.Equal(700, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.Equal(1, ItemManager.instance.GetItem(Weapon).Count);

            // Restart reloads the game, so both counts must come back from saved data.
            play.Restart().Run(1f);
            Assert.Equal(700, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.Equal(1, ItemManager.instance.GetItem(Weapon).Count);
        }
    }

    [Fact]
    public void Each_price_branch_answers_as_the_game_does()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            // too few diamonds: the player is asked to buy the shortfall, which stays unpaid
            Assert.True(ItemManager.instance.UseItem(ItemID.Diamond, 15));
            // 15 of the 20 diamonds are used first, leaving 5. The Null check shows the callback
            // is held until the notice is answered.
            bool? topUp = null;
            PayTools.BuyItem(Weapon, 2, 1, PayPos.SHOP, ok => topUp = ok);
            EngineLoop.Frame();
            Assert.Null(topUp);
            Play.Press("NoticeUI/Confirm");
            EngineLoop.Run(0.2f);
            Assert.False(topUp);
            Assert.Equal(5, ItemManager.instance.GetItem(ItemID.Diamond).Count);
            // a money price is unpaid
            Assert.False(Buy(Weapon, 3));
            // fragments go first when there are enough of them
            ItemManager.instance.AddItem(1201, 5);
            // The 5 fragments of item 1201 go to 0 while the coins stay at 1000.
            Assert.True(Buy(Weapon, 4));
            Assert.Equal(0, ItemManager.instance.GetItem(1201).Count);
            Assert.Equal(1000, ItemManager.instance.GetItem(ItemID.Coin).Count);
            // a price the table lacks costs nothing
            Assert.True(Buy(Weapon, 999));
            // Count 2 is the price 4 buy plus this one, since prices 2 and 3 added none.
            Assert.Equal(2, ItemManager.instance.GetItem(Weapon).Count);
        }
    }

    [Fact]
    public void An_upgrade_paid_in_coins_sets_the_level_and_tells_the_listeners()
    {
        using (Play play = new Play().Start().Run(1f))
        {
            var upgraded = new List<ItemID>();
            OnGameEvent listener = (sender, e) => upgraded.Add(((ItemUpgradeEvent)e).itemId);
            // The listener is removed right after UpgradeItem, so the event is only recorded if it
            // is raised during that call.
            GameEventDispatcher.addListener("ItemUpgradeEvent", listener);
            PayTools.UpgradeItem(Weapon, 1, 3, PayPos.G_WeaponPanel);
            GameEventDispatcher.removeListener("ItemUpgradeEvent", listener);

            Assert.Equal(3, ItemManager.instance.GetItem(Weapon).Level);
            // Going from level 1 to 3 takes 300 of the 1000 coins.
            Assert.Equal(700, ItemManager.instance.GetItem(ItemID.Coin).Count);
            Assert.Contains((ItemID)Weapon, upgraded);
        }
    }

    [Fact]
    public void Using_more_than_the_player_has_takes_nothing()
    {
        using (Play play = new Play().Start())
        {
            Assert.False(ItemManager.instance.UseItem(ItemID.Diamond, 21));
            Assert.Equal(20, ItemManager.instance.GetItem(ItemID.Diamond).Count);
        }
    }

    [Fact]
    public void A_missing_config_is_reported_and_leaves_the_value_alone()
    {
        using (Play play = new Play())
        {
            var list = new List<Item> { new Item() };
            // The Play is not started. The lookup fails and the ref list keeps its one element.
            Assert.False(FileUtil.loadConfig("NoSuchConfig", ref list, null, false));
            Assert.Single(list);
        }
    }

    [Fact]
    public void Config_strings_become_the_items_of_the_table()
    {
        using (Play play = new Play())
        {
            // '#' splits groups, ',' splits items and '_' splits id from count, so this yields
            // [[2×10], [1×3, 2×5]].
            List<Item>[] groups = ConfigAnalyse.ChangeStringToItemListArray("2_10#1_3,2_5");
            Assert.Equal(2, groups.Length);
            Assert.Equal("金币", groups[0][0].name);
            Assert.Equal(10, groups[0][0].Count);
            Assert.Equal(new[] { 3, 5 }, new[] { groups[1][0].Count, groups[1][1].Count });
            Assert.Equal(new List<int> { 4, 7 }, ConfigAnalyse.ChangeStringToIntList("4,7"));
        }
    }
}
