using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// The pet boss fight on level 10's road, from the start.
public class PetBossTests
{
    [Fact]
    public void The_pet_boss_comes_off_the_road_casts_its_skill_is_hit_by_the_boost_dies_and_pays()
    {
        using (Play play = EnterStage(10))
        {
            RunUntil(Racing);
            Assert.Equal("Road_1_7", GroundManager.Instance.curGround.name);
            // the obstacle group's monster list brings the boss; its model shows after the entrance
            RunUntil(() => PetBossCtrl.Instance != null && PetBossCtrl.Instance.gameObject.activeInHierarchy && PetBossCtrl.Instance.monsterTrans.gameObject.activeSelf);
            PetBossCtrl boss = PetBossCtrl.Instance;
            Assert.NotNull(PetBossObstacleManager.Instance);
            // its first order: the circling stones
            RunUntil(() => UnityEngine.Object.FindObjectOfType<BossCircleSkill>() != null);

            // its second: the boost on the road; the player runs into it and dashes into the boss
            // (CharacterHitPetBossEvent), whose reward flies to the player and pays its coins
            int coins = GameDataManager.getVali(G_DataType.金币);
            int bosses = GameDataManager.getVali(G_DataType.BOSS);
            int hits = 0;
            OnGameEvent onHit = (o, e) => hits++;
            GameEventDispatcher.addListener(CharacterHitPetBossEvent.Name, onHit);
            RunUntil(() => hits == 1);
            Assert.Equal(500f, boss.curHealth);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<PetBossAwardItem>());
            play.Run(2.5f);
            Assert.Equal(coins + 10, GameDataManager.getVali(G_DataType.金币));

            // the orders come round again: the second dash brings it down; it leaves a coin
            // waterfall and counts a boss
            RunUntil(() => hits == 2);
            GameEventDispatcher.removeListener(CharacterHitPetBossEvent.Name, onHit);
            // (the killing dash plays in slow motion first)
            RunUntil(() => !boss.gameObject.activeSelf);
            Assert.Equal(0f, boss.curHealth);
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<CoinWaterFall>());
            Assert.Equal(bosses + 1, GameDataManager.getVali(G_DataType.BOSS));
            // the slow motion is over and the controls are back
            Assert.Equal(1f, Time.timeScale);
            Assert.True(PlayerControl.Instance.EnableInput);
            // the waterfall's coins (one a second) wait on the road ahead for the player
            int run = GameDataManager.getVali(G_DataType.Coin);
            RunUntil(() => GameDataManager.getVali(G_DataType.Coin) == run + 3);
            Assert.Empty(EngineLoop.Errors.Where(e => e.Contains("Exception")));
        }
    }

}
