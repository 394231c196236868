using System;

/// <summary>
/// 障碍组数据: an obstacle group's whole layout as its DataSerializableProxyBehavior keeps it (in
/// DataSerializer's text): obstacles, containers, props, coin groups, monsters and triggers.
/// ObstacleGroup.CreateObstacleGroup builds the group from it, TransObstacleGroupData writes it.
/// </summary>
[Serializable]
public class ObstacleGroupData
{
    public bool canUseDriver = true;
    public float ShowDistance = 300f;
    public ObstacleComponentFieldInfoData[] obstacleInfoList;
    public ObstacleContainerFieldInfoData[] obstacleContainerList;
    public PropSpawnInfoData[] propSpawnInfos;
    public PickupSpawnGroupData[] pickupGroups;
    public MonsterFieldInfoData[] monsterInfoList;
    public ObstacleTriggerInfoData[] obstacleTriggerInfoList;
}
