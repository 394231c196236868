using System;

/// <summary>
/// The form a MonsterFieldInfo takes in an obstacle group's data (ObstacleGroupData): the same fields,
/// copied across by ObstacleGroupTransition.
/// </summary>
[Serializable]
public class MonsterFieldInfoData : MonsterFieldInfo
{
}
