using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using Xunit;

// Pets: their models and download (the download panel), eggs and draws, the
// skill preview and the pet events, upgrades.
public class PetTests
{
    static int Count(int itemId) { return ItemManager.instance.GetItem(itemId).Count; }

    [Fact]
    public void Pet_models_load_from_Resources_and_a_download_fails_on_the_asset_server()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PetModelManager models = PetModelManager.SharedPetModelManager();
            Assert.True(models.IsLoadPetModel(31));
            Assert.False(models.IsLoadPetModel(32));
            GameObject pet = models.GetUIPetModel(31);
            Assert.NotNull(pet.GetComponent<PetAnimsCtrl>());
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));

            // the download panel shows the pet's Spine; the server answers failed, so a tip
            bool ended = false;
            PetManager.SharedPetManager().GetPetAttribute(32).m_Age = 1;
            models.StartCoroutine("LoadPetAsset", 32);
            DownloadPetPanel.Show(32, 0, () => ended = true);
            SkeletonAnimation spine = PetDowlandUI.instance.petPos.GetComponentInChildren<SkeletonAnimation>();
            Assert.Equal("daiji", spine.AnimationName);
            play.Run(0.5f);
            Assert.True(ended);
            Assert.False(models.IsLoadPetModel(32));
            Assert.Contains(EngineLoop.Errors, e => e.Contains("LoadFromCache"));
        }
    }

    [Fact]
    public void A_single_draw_takes_a_ticket_or_coins_and_a_ten_draw_without_tickets_stays_unpaid()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            UIManager.instance.ShowPanel("LotteryPanel", 0);
            // the first login's lucky ticket pays
            Play.Press("LotteryPanel/Normal");
            play.Run(1f);
            Assert.Equal(0, Count(1801));
            Assert.Equal(1, LotteryResultPanel.instance.rewardContainer.childCount);

            // no ticket: the coins pay
            int coins = Count(2);
            Play.Press("LotteryResultPanel/Normal");
            play.Run(1f);
            Assert.Equal(coins - 500, Count(2));

            // a ten draw with no tickets is money: unpaid, no result
            UIManager.instance.HidePanel(PanelNames.LotteryResultPanel, true);
            Play.Press("LotteryPanel/Super");
            play.Run(1f);
            Assert.True(LotteryResultPanel.instance == null || !LotteryResultPanel.instance.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Ten_draws_take_the_reward_packs_in_order_then_draw_by_the_rates_and_hatch_the_pets()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            int hatched = 0;
            GameEventDispatcher.addListener(PetAgeChangeEvent.Name, (s, e) => hatched = ((PetAgeChangeEvent)e).petID);
            ItemManager.instance.AddItem(1801, 19); // and the first login's ticket
            UIManager.instance.ShowPanel("LotteryPanel", 0);
            Play.Press("LotteryPanel/Super");
            play.Run(3f);
            // ten tickets paid, one came back in the first pack
            Assert.Equal(11, Count(1801));
            Assert.Equal(10, LotteryResultPanel.instance.rewardContainer.childCount);
            Assert.Equal(1, Count(31));
            Assert.Equal(31, hatched);

            // the cursor moved on: the second pack holds pet 32
            OpenEggItem second = OpenEggManager.Instance.GetOpenEggItem(OpenEggFrom.LOTTERY, -1);
            Assert.Contains(second.items, i => i.itemId == 32);
            Assert.Equal(1, PetManager.SharedPetManager().GetPetAttribute(32).m_Age);
            // the packs used up: ten draws by the super egg's rates
            OpenEggItem third = OpenEggManager.Instance.GetOpenEggItem(OpenEggFrom.LOTTERY, -1);
            Assert.Equal(10, third.items.Count);
            Assert.All(third.items, i => Assert.Contains(i.itemId, new[] { 1404, 1, 31, 32 }));
        }
    }

    [Fact]
    public void The_skill_preview_fires_projectiles_that_wear_down_the_obstacle()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            PetAnimsCtrl pet = PetModelManager.SharedPetModelManager().GetUIPetModel(31).GetComponent<PetAnimsCtrl>();
            GameObject obstacle = new GameObject("Obstacle");
            obstacle.tag = "Obstacle";
            obstacle.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
            obstacle.AddComponent<Animation>();
            UIObstacleCtr ctr = obstacle.AddComponent<UIObstacleCtr>();
            obstacle.transform.position = new Vector3(0, 1, 6);
            ctr.MoveSpeed = 0;
            ctr.init(pet.HitBlood);

            pet.PlaySkill(1);
            play.Run(1.5f);
            // three projectiles hit: 5 blood → 2 left; the next hits after 2 more kill it
            Assert.Equal(1, ctr.OnObstacleHurt());
            pet.ResetAllSkillCtr();
            Assert.DoesNotContain(EngineLoop.Errors, e => e.Contains("Exception"));
        }
    }

    [Fact]
    public void A_pet_upgrade_pays_coins_and_too_few_coins_change_nothing()
    {
        using (Play play = new Play().Start().Run(2f))
        {
            ItemManager.instance.AddItem(31, 1);
            PetAttribute pet = PetManager.SharedPetManager().GetPetAttribute(31);
            List<int> upgraded = new List<int>();
            GameEventDispatcher.addListener(PetUpgradeChangeEvent.Evt_Tag, (s, e) => upgraded.Add(((PetUpgradeChangeEvent)e).petId));

            int coins = Count(2);
            pet.OnBuyUpgradeCount();
            Assert.Equal(2, pet.Level);
            Assert.Equal(coins - 100, Count(2));
            Assert.Equal(new[] { 31 }, upgraded);

            // too few coins: the billing is asked for coins, unpaid
            ItemManager.instance.UseItem(2, Count(2) - 50);
            pet.OnBuyUpgradeCount();
            play.Run(0.5f);
            Assert.Equal(2, pet.Level);
            Assert.Equal(50, Count(2));
            Assert.Single(upgraded);

            // at the end of a tier it evolves instead (30 diamonds), into tier A
            ItemManager.instance.UpgradeItemTo(31, 5);
            ItemManager.instance.AddItem(1, 30);
            Assert.True(PetManager.SharedPetManager().IsPetEvolvable(31));
            pet.AddEvoLevel(PayPos.PetUI);
            Assert.Equal(6, pet.Level);
            Assert.Equal(2, pet.m_EvoLevel);
        }
    }
}
