using System;
using UnityEngine;

/// <summary>
/// The saved form of a single ObstacleMoveComponent (its type, activation and move attribute in
/// the obstacle info's fields).
/// </summary>
[Serializable]
public class MoveComponentFieldInfo : ObstacleComponentFieldInfo
{
    public static MoveComponentFieldInfo CreateFieldInfo(ObstacleMoveComponent moveComp)
    {
        MoveComponentFieldInfo info = new MoveComponentFieldInfo();
        moveComp.Serialized(info);
        return info;
    }

    public void SetFieldInfoData(ObstacleMoveComponent moveComp, Transform trans)
    {
        moveComp.Deserialize(this);
    }
}
