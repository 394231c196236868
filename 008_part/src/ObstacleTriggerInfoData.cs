using System;

/// <summary>
/// The form a ObstacleTriggerInfo takes in an obstacle group's data (ObstacleGroupData): the same fields,
/// copied across by ObstacleGroupTransition.
/// </summary>
[Serializable]
public class ObstacleTriggerInfoData : ObstacleTriggerInfo
{
}
