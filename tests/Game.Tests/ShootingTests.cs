using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// On stage 6's first road (obstacle group Resources/ObstacleGroups/Road_1_1_6.bytes): a
// trigger at z 15 sends the claw monster (monster 3, z 48) its FSM's 攻击: AttackLogic claws the
// screen (ClawEffect) and hurts the player; a trigger at z 36 starts shoot mode and fire; the shooter
// (monster 4, right lane, z 110) calls MonsterAttack.UpdateAttack each frame and fires bullets at the
// player; the drop monster (monster 5, left lane, z 90), shot dead, leaves three boxes to tap
// (MonsterDropItem) and three coins that fly to the player (DropItems, DropItemFlyToPlayer).
public class ShootingTests
{
    [Fact]
    public void Stage_6_monsters_claw_and_shoot_at_the_player_and_are_shot_dead()
    {
        using (Play play = Play.EnterStage(6))
        {
            var hurts = new List<object>();
            Play.RunUntil(Play.Racing);
            GameEventDispatcher.addListener(CharacterGetHurtEvent.Name, (s, e) => hurts.Add(s));
            Play.RunUntil(() => hurts.Any(s => s is HutongGames.PlayMaker.Actions.AttackLogic));
            Assert.NotNull(Object.FindObjectOfType<ClawEffect>());
            Play.RunUntil(() => PlayerControl.Instance.isShootMode);
            Play.RunUntil(() => hurts.Any(s => s is Bullet));
            Play.RunUntil(() => MonsterManager.Instance.monsters.Count == 0);
            Assert.Equal(3, GameDataManager.getVali(G_DataType.KillMonsterNum));
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void A_killed_monsters_coins_fly_to_the_player_and_its_boxes_are_taken_by_a_tap_once()
    {
        using (Play play = Play.EnterStage(6))
        {
            Play.RunUntil(() => Object.FindObjectOfType<MonsterDropItem>() != null);
            Assert.Equal(3, Object.FindObjectsOfType<DropItemFlyToPlayer>().Length);
            int diamonds = ItemManager.instance.GetItem((int)ItemID.Diamond).Count;

            // a tap on a box: one diamond, and holding the tap takes nothing more
            MonsterDropItem box = Object.FindObjectOfType<MonsterDropItem>();
            Input.mousePosition = Camera.main.WorldToScreenPoint(box.transform.position);
            Input.Press(KeyCode.Mouse0);
            play.Run(0.2f);
            Input.Release(KeyCode.Mouse0);
            Assert.Equal(diamonds + 1, ItemManager.instance.GetItem((int)ItemID.Diamond).Count);
            Assert.Equal(2, Object.FindObjectsOfType<MonsterDropItem>().Length);

            // the coins bounce out, catch up with the running player and are counted one each
            Play.RunUntil(() => GameDataManager.getVali(G_DataType.Coin) == 3);
            Assert.Empty(Object.FindObjectsOfType<DropItemFlyToPlayer>().Where(d => d.gameObject.activeInHierarchy));
            Play.AssertNoExceptions();
        }
    }
}
