using System;

/// <summary>
/// The form a PropSpawnInfo takes in an obstacle group's data (ObstacleGroupData): the same fields,
/// copied across by ObstacleGroupTransition.
/// </summary>
[Serializable]
public class PropSpawnInfoData : PropSpawnInfo
{
}
