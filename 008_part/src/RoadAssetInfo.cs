using UnityEngine;

/// <summary>
/// 关卡资源数据: on a level's config object, what its road needs loaded (recorded before packing by
/// LevelConfigManager.InitRoadAssetInfo): the number of road segments it places.
/// </summary>
public class RoadAssetInfo : MonoBehaviour
{
    public int spawnObstacleNum;
}
