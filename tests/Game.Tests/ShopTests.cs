/*
 * Exercises the store, gift-pack, monthly-gift, billing, video, iOS-extra and ranking screens by
 * starting a Play session, opening panels directly or through GiftsPushManager, pressing buttons
 * by path and checking item counts, panel visibility and callback results. Three helpers read
 * shared singletons: Count reads ItemManager's count for an id, Tips counts the alert tip panel's
 * children, and Entry finds a StoreItem under the store's Content. Each test works inside its own
 * using block. Payment outcomes depend on PaymentManager.paidForTests, which only the SuperGift
 * test sets here.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

// The commerce and service screens: the store, gift packs and their pop-ups,
// the monthly gift, the billing callbacks, videos, iOS extras and the
// activity ranking; the remote control is in BuildsTests.
public class ShopTests
{
    static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }
    /// <summary>
    /// Tips is read as a baseline before an action and compared afterwards, because tips already on
    /// screen would make an absolute count meaningless.
    /// </summary>
    static int Tips { get { return UIManager.instance.AlertTipPanel.transform.childCount; } }
    /// <summary>
    /// Transform.Find returns null for a missing entry, so a renamed store entry fails here with a
    /// NullReferenceException rather than at the assertion.
    /// </summary>
    static StoreItem Entry(string name) { return StoreUI.instance.transform.Find("Content/" + name).GetComponent<StoreItem>(); }

    [Fact]
    public void The_store_sells_a_prop_for_coins_and_leaves_a_money_pack_unpaid()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            StoreUI.Show();
            // The labels are read only after a one-second run, once the store has had time to lay
            // out its entries.
            EngineLoop.Run(1f);
            Assert.Equal("0元", Entry("Diamonds").priceText.text);
            Assert.Equal("60钻石", Entry("Diamonds").contentTex.text);
            Assert.False(Entry("FreeDiamond").gameObject.activeSelf);

            Press("StorePanel/Content/Shield");
            Assert.Equal(800, Count(2));
            Assert.Equal(4, Count(8));

            // The Diamonds entry's price reads 0元, yet one frame after the press item 1 is still
            // 20, which is the unpaid money pack of the test name.
            Press("StorePanel/Content/Diamonds");
            EngineLoop.Frame();
            Assert.Equal(20, Count(1));

            Press("StorePanel/Close");
            // One frame passes before the check, so the close takes effect before Shown is read.
            EngineLoop.Frame();
            Assert.False(Shown(PanelNames.StorePanel));
        }
    }

    // a robot gift push (type 4) shows its panel; closed, the store still closes by its button
    [Fact]
    public void The_store_closes_after_the_robot_gift_has_been_shown_and_closed()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GiftsPushManager push = GiftsPushManager.instance;
            // Test mode and the test string are set before CheckIsShowGift(62). The 1.5 s run
            // gives the robot gift panel time to appear before its Close is pressed.
            push.Is_Test = true;
            push.m_test = "4_62_100_1";
            push.CheckIsShowGift(62);
            EngineLoop.Run(1.5f);
            Press("RobotGiftPanel/Close");
            Assert.False(Shown(PanelNames.RobotGiftPanel));

            // Reaches the store through the weapon screen's Store button rather than StoreUI.Show,
            // so the close is checked on that path.
            DemoWeaponUI.Show(850);
            Press("DemoWeaponPanel1/Store");
            Press("StorePanel/Close");
            play.Run(1f);
            Assert.False(Shown(PanelNames.StorePanel));
            AssertNoExceptions();
        }
    }

    [Fact]
    public void A_store_gift_is_hidden_once_bought_and_stays_hidden()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            StoreUI.Show();
            Press("StorePanel/Content/SuperGift");
            // The first press, made without paidForTests, leaves SuperGift visible. That gives the
            // contrast for the paid press that follows.
            EngineLoop.Frame();
            Assert.True(Entry("SuperGift").gameObject.activeSelf);

            PaymentManager.instance.paidForTests = true;
            Press("StorePanel/Content/SuperGift");
            EngineLoop.Frame();
            Assert.False(Entry("SuperGift").gameObject.activeSelf);
            Assert.Equal(6000, Count(2));

            // Hiding the store and showing it again checks that the bought gift stays hidden after
            // a fresh Show, while ZhuanshuGift is still offered.
            UIManager.instance.HidePanel(PanelNames.StorePanel);
            StoreUI.Show();
            Assert.False(Entry("SuperGift").gameObject.activeSelf);
            Assert.True(Entry("ZhuanshuGift").gameObject.activeSelf);
        }
    }

    [Fact]
    public void Gift_packs_stay_unpaid_and_give_nothing()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            jueselibao.Show(100);
            Press("jueselibao/Buy");
            chongwulibao.Show(200);
            Press("chongwulibao1/Buy");
            LittleGiftPanel.Show(300);
            // LittleGiftPanel's buy is reached through its OnBuy method rather than a button path.
            UIManager.instance.GetPanel(PanelNames.LittleGiftPanel).GetComponent<LittleGiftPanel>().OnBuy();
            SuperPrivilegeGift.Show(400);
            Press("SuperPrivilegeGift/Buy");
            EngineLoop.Frame();

            // After one frame, items 101, 32 and 16 are all still 0, and three of the pack panels
            // remain shown, unbought.
            Assert.Equal(0, Count(101));
            Assert.Equal(0, Count(32));
            Assert.Equal(0, Count(16));
            Assert.True(LTUIInterface.instance.UINewPlayerGifFirst);
            Assert.True(Shown(PanelNames.jueselibao) && Shown(PanelNames.LittleGiftPanel) && Shown(PanelNames.SuperPrivilegeGift));

            FreeDiamondGiftPanel.Show(500);
            // The free-diamond panel is closed through its OnClose method, not a button path.
            UIManager.instance.GetPanel(PanelNames.FreeDiamondGiftPanel).GetComponent<FreeDiamondGiftPanel>().OnClose();
            Assert.False(Shown(PanelNames.FreeDiamondGiftPanel));
        }
    }

    [Fact]
    public void A_gift_pops_up_on_its_page_up_to_its_limit_and_the_unicom_monthly_gift_never()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            GiftsPushManager push = GiftsPushManager.instance;
            // Without test mode, the check for page 62 shows nothing. This is the baseline for the
            // scripted push below.
            push.CheckIsShowGift(62);
            EngineLoop.Run(1.5f);
            Assert.False(Shown(PanelNames.zhuanshulibao));

            push.Is_Test = true;
            push.m_test = "3_62_100_1,3_7_100_1";
            push.CheckIsShowGift(62);
            EngineLoop.Run(1.5f);
            Assert.True(Shown(PanelNames.zhuanshulibao));

            // After the panel is hidden, a second check on the same page shows nothing, which the
            // test takes as the gift's limit being reached.
            UIManager.instance.HidePanel(PanelNames.zhuanshulibao, true);
            push.CheckIsShowGift(62);
            EngineLoop.Run(1.5f);
            Assert.False(Shown(PanelNames.zhuanshulibao));

            // no carrier plan: the Unicom monthly gift counts as bought, not to be shown
            Assert.True(push.CheckGiftIsBuy(PushGiftType.联通包月礼包));
        }
    }

    [Fact]
    public void The_monthly_gift_answers_not_bought()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            Assert.False(MonthGiftMgr.instance.IsShowMonthGiftBtn());
            GiftCUPayMonthlyUI.Show();
            int tips = Tips;
            Press("GiftCUPayMonthlyUI/Buy");
            EngineLoop.Frame();
            // The Buy press adds exactly one alert tip, measured against the baseline read before
            // it.
            Assert.Equal(tips + 1, Tips);

            bool? bought = null;
            DialogUI_MonthGift.Show("订购", "", ok => bought = ok);
            Press("DialogUI_MonthGift/Cancel");
            // bought starts null, and xUnit's Assert.False fails on null, so this also proves that
            // Cancel invoked the callback.
            Assert.False(bought);
        }
    }

    [Fact]
    public void The_billing_sdk_asks_the_game_before_a_currency_top_up_and_it_stays_unpaid()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            // Spending 15 diamonds first leaves too little for the item 1101 purchase, which
            // brings up the insufficient-diamonds notice. The callback stays null until the notice
            // is answered.
            Assert.True(ItemManager.instance.UseItem(ItemID.Diamond, 15));
            bool? result = null;
            PayTools.BuyItem(1101, 2, 1, PayPos.SHOP, ok => result = ok);
            EngineLoop.Frame();
            Assert.Null(result);
            Assert.Equal("钻石不足，是否立即购买?", NoticeUI.instance.labMessage.text);

            Press("NoticeUI/Confirm");
            EngineLoop.Frame();
            // Confirming the notice still ends the purchase with false, and item 1101 stays at 0.
            Assert.False(result);
            Assert.Equal(0, Count(1101));

            // closed: refused at once
            result = null;
            PayTools.BuyItem(1101, 2, 1, PayPos.SHOP, ok => result = ok);
            EngineLoop.Frame();
            Press("NoticeUI/Close");
            EngineLoop.Frame();
            Assert.False(result);

            // an upgrade for money tells the game which item a special user pays for
            PayTools.UpgradeItem(1101, 3, 2, PayPos.MechinaPanel);
            Assert.True(PayTools.Is_ShowSpecialUserBuyItem);
            Assert.Equal(PayReason.UpEquip, PayTools.SpecialUser_PayReason);

            bool? special = null;
            DialogUISpecial.Show("", "", ok => special = ok);
            Press("DialogUISpecial/Buy");
            Assert.True(special);
        }
    }

    [Fact]
    public void No_video_is_watched_so_no_reward_is_given()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            NoticeUI.Show("", null, null, false);
            NoticeUI.instance.getFreeItemBtn.giveDiamondNum = 10;
            // The free-item button carries a 10-diamond reward, yet after the video request item 1
            // is still 20 and the callback gets false.
            Press("NoticeUI/FreeItem");
            bool? watched = null;
            IosFreeVideoManager.PlayVideo(-3, 1, 10, ok => watched = ok);
            EngineLoop.Frame();
            Assert.Equal(20, Count(1));
            Assert.False(watched);
            Assert.False(GMGSDKAssist.isAdsOpen());
        }
    }

    [Fact]
    public void The_ios_extras_restore_nothing()
    {
        using (Play play = new Play("iOS").Start().Run(2f))
        {
            // Each component is added to a fresh GameObject and its click handler is called
            // directly. Neither sets the restore flag nor grants item 101.
            new GameObject("Recover").AddComponent<RecoverPlayerData>().OnClickToRecoverPlayerData();
            new GameObject("FuLi").AddComponent<GetFuLiBtn>().OnClickToGetFuLi();
            EngineLoop.Frame();
            Assert.Equal(0, PlayerPrefs.GetInt("Restore_Transcation", 0));
            Assert.Equal(0, Count(101));
        }
    }

    [Fact]
    public void The_ranking_has_no_data_from_the_server_and_picks_three_rivals_from_parsed_data()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            UIActivityManager ranking = UIActivityManager.Instance;
            // Before any data is parsed, there are no challenges, yet three avatars already exist.
            Assert.False(ranking.HaveData());
            Assert.Empty(ranking.GetChanllenges(null));
            Assert.Equal(3, UIAvatarManager.GetAllAvatars().Count);

            // the player ranks first: the three rivals come from the top of the list
            ranking.ParseData("{\"status\":1,\"data\":{\"id\":7,\"endTime\":0,\"fightRank\":{" +
                "\"a\":{\"uid\":11,\"fight\":100,\"score\":50,\"rank\":2,\"nickname\":\"A\"}," +
                "\"b\":{\"uid\":12,\"fight\":90,\"score\":40,\"rank\":3,\"nickname\":\"B\"}," +
                "\"c\":{\"uid\":13,\"fight\":80,\"score\":30,\"rank\":4,\"nickname\":\"C\"}}," +
                "\"myRank\":{\"uid\":7,\"fight\":200,\"score\":90,\"rank\":1,\"nickname\":\"Me\"}}}");
            // After ParseData, the player's own entry (rank 1) is read from myRank, and three
            // challenges come from the three fightRank entries.
            Assert.True(ranking.HaveData());
            Assert.Equal(1, ranking.GetSelfRankData().rank);
            Assert.Equal(3, ranking.GetChanllenges(null).Count);
        }
    }
}
