using UnityEngine;
using Xunit;

// The road and map sequence of a level (MapRandom): fixed maps, packages played in order, a
// boss stretch, and the end of a sequence that does not loop.
public class LevelRunTests
{
    static MapRandom Sequence(bool loop)
    {
        MapRandom map = new GameObject("MapRandom").AddComponent<MapRandom>();
        map.useLoop = loop;
        map.mapPackage = new[] { new MapLib("2_3_4,5_6_7_2", "pack") };
        map.mapContentArrList = new[]
        {
            new MapContentArr
            {
                SceneID = 1,
                mapContents = new[] { new MapContent("A:1_1:20"), new MapContent("Z:1:25"), new MapContent("Boss:30") },
            },
        };
        EngineLoop.Frame();
        return map;
    }

    [Fact]
    public void A_level_road_plays_its_fixed_map_its_package_in_order_and_the_boss_then_ends()
    {
        using (Play play = new Play().Start().Run(0.1f))
        {
            MapRandom map = Sequence(false);
            MapConfig first = map.GetNextMapContent();
            Assert.Equal(new[] { 1, 1 }, new[] { first.mapID, first.obstacleID });
            Assert.Equal(20f, first.speeds[0]);
            MapConfig a = map.GetNextMapContent(), b = map.GetNextMapContent();
            Assert.Equal(new[] { 2, 3, 4, 1 }, new[] { a.mapID, a.obstacleID, a.decorationID, a.pathID });
            Assert.Equal(new[] { 5, 6, 7, 2 }, new[] { b.mapID, b.obstacleID, b.decorationID, b.pathID });
            Assert.Equal(MapType.特殊, map.GetNextMapContent().type);
            Assert.Null(map.GetNextMapContent());
            Assert.Equal(4, map.GetRoadCount(1));
            // a jump to the package (ChangeSceneAndMap's) from within it starts it at its first map
            Assert.Equal(2, map.GotoNewSceneAndMap(1, 2).mapID);
            Assert.Equal(2, map.GotoNewSceneAndMap(1, 2).mapID);

            // a package's decorations are read on their own (the check that parsed them tested
            // the obstacle ids)
            MapLib lib = new MapLib("2_3_4,5_6_7", "pack");
            Assert.Equal(7, lib.GetDecorationID(1));
        }
    }

    [Fact]
    public void A_looping_road_starts_again_and_counts_the_loop()
    {
        using (Play play = new Play().Start().Run(0.1f))
        {
            MapRandom map = Sequence(true);
            for (int i = 0; i < 4; i++)
                map.GetNextMapContent();
            Assert.Equal(1, map.GetNextMapContent().mapID);
            Assert.Equal(1, map.sceneLoopCount[0]);
        }
    }
}
