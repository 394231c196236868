using System.Linq;
using UnityEngine;
using Xunit;

// Touching obstacles, from the start on stage 3's road: its first segment (Road_1_1, the map's
// obstacleID 3) carries obstacle group 3, Resources/ObstacleGroups/Road_1_1_3: in the middle lane a
// stone figure (Mover_3, z 55) that slides toward the player once he is 20 ahead of it, plays its
// attack and then its roar as he nears and hums meanwhile; in the right lane a crate (Crate_3, z 25)
// knocked flying on touch that drops a bag of 5 coins half a second into its flight; in the left
// lane a boost pad (Booster_3, z 20) that swaps the camera's offset for a second, and a trigger
// (z 35) whose 简单出怪 puts out an obstacle monster (Monster_3) that flies at the player.
public class ObstacleComponentTests
{
    // the group's obstacle of that view, once shown
    static ObstacleComponent Obstacle(string name)
    {
        Play.RunUntil(() => Object.FindObjectsOfType<ObstacleComponent>().Any(o => o.name == name));
        return Object.FindObjectsOfType<ObstacleComponent>().First(o => o.name == name);
    }

    [Fact]
    public void The_middle_lane_figure_comes_at_the_player_roaring_and_hurts_him_before_its_place()
    {
        using (Play play = Play.EnterStage(3))
        {
            Play.RunUntil(Play.Racing);
            ObstacleComponent mover = Obstacle("Mover_3");
            Animation anim = mover.obstacleTrans.GetComponent<Animation>();
            AudioSource hum = mover.obstacleTrans.GetComponent<AudioSource>();
            Assert.True(anim.IsPlaying("Idle"));
            Assert.True(hum.isPlaying && hum.loop);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;

            Play.RunUntil(() => healthy.HealthyValue < full);
            Assert.True(PlayerControl.Instance.transform.position.z < 52f);
            Assert.True(anim.IsPlaying("Roar"));
            Assert.False(mover.gameObject.activeSelf);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_crate_flies_off_untouched_and_drops_its_coins_once()
    {
        using (Play play = Play.EnterStage(3))
        {
            Play.RunUntil(Play.Racing);
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;
            Play.RunLaneTo(SwipeDir.Right, 27f);
            Transform crate = Obstacle("Crate_3").obstacleTrans;
            Assert.True(crate.position.z > 27f);

            Play.RunUntil(() => PlayerControl.Instance.transform.position.z > 58f);
            Assert.Equal(5, GameDataManager.getVali(G_DataType.Coin));
            Assert.Equal(full, healthy.HealthyValue);
            Play.AssertNoExceptions();
        }
    }

    [Fact]
    public void The_left_lane_boost_swaps_the_camera_a_while_and_the_trigger_sends_a_monster_at_the_player()
    {
        using (Play play = Play.EnterStage(3))
        {
            int dead = 0;
            GameEventDispatcher.addListener("MONSTER_DIE_EVENT", (sender, e) => dead++);
            Play.RunUntil(Play.Racing);
            Vector3 offset = CameraFollow.Instance.offset;
            Healthy healthy = PlayerControl.Instance.character.healthy;
            int full = healthy.HealthyValue;

            Play.RunLaneTo(SwipeDir.Left, 22f);
            Assert.Equal(new Vector3(0, 10, -18), CameraFollow.Instance.offset);
            play.Run(1.2f);
            Assert.Equal(offset, CameraFollow.Instance.offset);

            Play.RunUntil(() => healthy.HealthyValue < full);
            Assert.Equal(1, dead);
            // the monster is gone with its touch
            Assert.DoesNotContain(Object.FindObjectsOfType<ObstacleComponent>(), o => o.name == "Monster_3");
            Play.AssertNoExceptions();
        }
    }
}
