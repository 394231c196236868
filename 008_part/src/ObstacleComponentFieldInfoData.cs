using System;

/// <summary>
/// The form a ObstacleComponentFieldInfo takes in an obstacle group's data (ObstacleGroupData): the same fields,
/// copied across by ObstacleGroupTransition.
/// </summary>
[Serializable]
public class ObstacleComponentFieldInfoData : ObstacleComponentFieldInfo
{
}
