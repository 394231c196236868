using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Play;

// A monster on stage 1's first road, from the start: obstacle group Road_1_1_1 holds,
// between the middle and the left lane, a narrow trigger box (z 64) that starts shoot mode and fire
// for a player who changes lanes there, and in the left lane monster 2 (z 99,
// Resources/怪物/射击/俯视角/Monster_1, 3 health, drop group 1: three coins). The player model's
// BulletEmitter fires homing bullets at it, MonsterControl.OnBulletHurt writes the FSM's 血量 and
// sends 受伤; the machine's first state shows the model (Init hid it), its death state drops the
// coins and recycles the monster.
public class MonsterTests
{
    [Fact]
    public void A_monster_ahead_in_the_left_lane_is_shown_shot_dies_drops_its_coins_and_counts_as_killed()
    {
        using (Play play = EnterStage())
        {
            RunUntil(Racing);
            RunUntil(() => MonsterManager.Instance.monsters.Count == 1);
            MonsterControl monster = MonsterManager.Instance.monsters[0];
            Assert.True(monster.transform.position.z > PlayerControl.Instance.transform.position.z);
            Assert.NotNull(monster.timeline);
            PlayMakerFSM fsm = monster.GetComponent<PlayMakerFSM>();
            Assert.Equal(3f, fsm.FsmVariables.FindFsmFloat("血量").Value);
            play.Run(0.1f);
            Assert.True(monster.monsterTrans.gameObject.activeInHierarchy);

            // into the left lane past its first content, through the trigger
            RunUntil(() => PlayerControl.Instance.transform.position.z > 58f);
            LTUIInterface.instance.mInf.HandleSwipe((int)SwipeDir.Left);
            RunUntil(() => PlayerControl.Instance.isShootMode);
            // three hits: dead, back in the pool, counted; its three coins fly to the player
            RunUntil(() => MonsterManager.Instance.monsters.Count == 0);
            Assert.Equal(0f, fsm.FsmVariables.FindFsmFloat("血量").Value);
            Assert.False(fsm.enabled);
            Assert.Equal(1, GameDataManager.getVali(G_DataType.KillMonsterNum));
            RunUntil(() => GameDataManager.getVali(G_DataType.Coin) == 3);
            Assert.Empty(EngineLoop.Errors.Where(e => e.Contains("Exception")));
        }
    }
}
