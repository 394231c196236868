using System;

/// <summary>
/// The form a ObstacleContainerFieldInfo takes in an obstacle group's data (ObstacleGroupData): the same fields,
/// copied across by ObstacleGroupTransition.
/// </summary>
[Serializable]
public class ObstacleContainerFieldInfoData : ObstacleContainerFieldInfo
{
}
