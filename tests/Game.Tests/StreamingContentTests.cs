using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

// Streaming content, from the start: stage 2's first road segment (Road_1_1, the map's
// obstacleID 2) carries obstacle group 2, Resources/ObstacleGroups/Road_1_1_2 (ShowDistance 30): in
// the middle lane a coin line on a curve (spline points z 15, 20, 25; SpawnCreater lays its five
// coins along it when the group is built) and buff props (z 35 and 80, obstacle 4, Buff_1); a stone in
// the right lane (z 45); and in the left lane an obstacle container (两点移动) with a stone that
// slides from z 80 towards z 50 once the player is within 40. The stones go back to SpawnManager's
// pool 10 behind the player, the buff prop 60 behind.
public class StreamingContentTests
{
    static ObstacleGroup StageTwoGroup()
    {
        RunUntil(Racing);
        return GroundManager.Instance.curGround.GetComponentsInChildren<ObstacleGroup>().Single();
    }

    static float PlayerZ()
    {
        return PlayerControl.Instance.transform.position.z;
    }

    static ObstacleComponent StoneAt(ObstacleGroup group, float z)
    {
        return group.GetComponentsInChildren<ObstacleComponent>().FirstOrDefault(o => o.name == "Stone_1" && Mathf.Abs(o.transform.position.z - z) < 0.5f);
    }

    [Fact]
    public void Stage_two_streams_its_curved_coin_line_stone_and_moving_container_and_pools_them_behind()
    {
        using (Play play = EnterStage(2))
        {
            ObstacleGroup group = StageTwoGroup();
            Assert.Equal("2-Road_1_1", group.name);
            PickupSpawnGroup coinLine = group.pickupGroups.Single();
            Assert.Equal(new Vector3(0, 0.5f, 15), coinLine.position[0]);
            Assert.Equal(new Vector3(0, 0.5f, 25), coinLine.position[4]);
            Assert.Null(StoneAt(group, 45f));
            ObstacleContainer container = group.obstacleContainers.Single();
            Assert.Equal(80f, container.transform.position.z);

            // the right lane's stone shows within 30, the coins on the curve are run through
            RunUntil(() => StoneAt(group, 45f) != null);
            Assert.True(PlayerZ() > 14f);
            GameObject stone = StoneAt(group, 45f).gameObject;
            RunUntil(() => PlayerZ() > 27f);
            Assert.Equal(5, GameDataManager.getVali(G_DataType.Coin));

            // the container waits until the player is within 40, then slides its stone to z 50
            Assert.Equal(80f, container.transform.position.z);
            Assert.Same(container.transform, StoneAt(group, 80f).transform.parent);
            RunUntil(() => PlayerZ() > 48f);
            Assert.True(container.transform.position.z < 80f);

            // 10 behind the player the stone is back in the pool
            int pooled = SpawnManager.Instance.objectDicPool["Stone_1"].Count;
            RunUntil(() => PlayerZ() > 56f);
            Assert.Same(SpawnManager.Instance.transform, stone.transform.parent);
            Assert.False(stone.activeSelf);
            Assert.Equal(pooled + 1, SpawnManager.Instance.objectDicPool["Stone_1"].Count);
            AssertNoExceptions();
        }
    }

    [Fact]
    public void The_buff_prop_stands_as_its_key_gives_the_buff_hides_and_stands_again_as_its_model()
    {
        using (Play play = EnterStage(2))
        {
            ObstacleGroup group = StageTwoGroup();
            RunUntil(() => group.GetComponentInChildren<BaseBuffProp>() != null);
            BaseBuffProp prop = group.GetComponentInChildren<BaseBuffProp>();
            Assert.True(prop.rewardItem.gameObject.activeSelf);
            Assert.False(prop.needhideModel.gameObject.activeSelf);
            CharacterControl player = PlayerControl.Instance;
            Assert.False(player.isBuffProp);

            // run through it: the buff is the player's, the prop is gone
            RunUntil(() => player.isBuffProp);
            Assert.False(prop.GetComponent<BoxCollider>().enabled);
            Assert.False(prop.rewardItem.gameObject.activeSelf);
            Assert.False(prop.needhideModel.gameObject.activeSelf);

            // autoCreateTime (2 s) later it stands again, as the plain model
            play.Run(1.8f);
            Assert.False(prop.GetComponent<BoxCollider>().enabled);
            play.Run(0.4f);
            Assert.True(prop.GetComponent<BoxCollider>().enabled);
            Assert.True(prop.needhideModel.gameObject.activeSelf);
            Assert.False(prop.rewardItem.gameObject.activeSelf);

            // 60 behind the player it goes back to the pool
            RunUntil(() => prop.transform.parent == SpawnManager.Instance.transform);
            Assert.True(PlayerZ() > 95f);
            AssertNoExceptions();
        }
    }
}
