using System.Reflection;
using UnityEngine;

/// <summary>
/// 障碍组数据转换: copies between an obstacle group's play-time infos and their data forms
/// (ObstacleGroupData). The data forms carry the infos' own fields, so a copy is field by field
/// over the fields both have; a coin group's data also carries the group object's place.
/// </summary>
public static class ObstacleGroupTransition
{
    static void CopyFields(object target, object source)
    {
        if (target == null || source == null)
            return;
        foreach (FieldInfo f in source.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (f.IsNotSerialized) continue;
            FieldInfo t = target.GetType().GetField(f.Name, BindingFlags.Public | BindingFlags.Instance);
            if (t != null && t.FieldType.IsAssignableFrom(f.FieldType))
                t.SetValue(target, f.GetValue(source));
        }
    }

    public static void TransObstacleComponentFiledInfo(ObstacleComponentFieldInfo info, ObstacleComponentFieldInfoData data) { CopyFields(info, data); }
    public static void TransObstacleComponentFiledInfoData(ObstacleComponentFieldInfoData data, ObstacleComponentFieldInfo info) { CopyFields(data, info); }
    public static void TransObstacleContainerFieldInfo(ObstacleContainerFieldInfo info, ObstacleContainerFieldInfoData data) { CopyFields(info, data); }
    public static void TransObstacleContainerFieldInfoData(ObstacleContainerFieldInfoData data, ObstacleContainerFieldInfo info) { CopyFields(data, info); }
    public static void TransPropSpawnInfo(PropSpawnInfo info, PropSpawnInfoData data) { CopyFields(info, data); }
    public static void TransPropSpawnInfoData(PropSpawnInfoData data, PropSpawnInfo info) { CopyFields(data, info); }
    public static void TransMonsterFieldInfo(MonsterFieldInfo info, MonsterFieldInfoData data) { CopyFields(info, data); }
    public static void TransMonsterFieldInfoData(MonsterFieldInfoData data, MonsterFieldInfo info) { CopyFields(data, info); }
    public static void TransObstacleTrigger(ObstacleTriggerInfo info, ObstacleTriggerInfoData data) { CopyFields(info, data); }
    public static void TransObstacleTriggerData(ObstacleTriggerInfoData data, ObstacleTriggerInfo info) { CopyFields(data, info); }

    /// <summary>
    /// The group object takes the data's place; a coin line on a curve (three or more spline points)
    /// has its pickups laid along the curve first; in the editor (not playing) its pickups are laid
    /// out under it at once, in play ObstacleGroup shows them by distance.
    /// </summary>
    public static void TransPickupGroup(PickupSpawnGroup group, PickupSpawnGroupData data, bool isPlaying)
    {
        CopyFields(group, data);
        Transform t = group.transform;
        t.localPosition = data.localPosition;
        t.localRotation = data.localRotation;
        t.localScale = data.localScale;
        if (data.splinePointsPos != null && data.splinePointsPos.Length > 2)
            group.LayOnSpline();
        if (!isPlaying)
            group.Deserialize();
    }

    public static void TransPickupGroupData(PickupSpawnGroupData data, PickupSpawnGroup group)
    {
        CopyFields(data, group);
        data.name = group.name;
        Transform t = group.transform;
        data.localPosition = t.localPosition;
        data.localRotation = t.localRotation;
        data.localScale = t.localScale;
    }
}
