using System;
using UnityEngine;

/// <summary>
/// 移动路径信息: the saved form of one move path point of an obstacle trigger (a
/// MonsterMovePathConfig) or of a monster's idle move: where the point stands under the trigger
/// (createPointName, localCreatePos, localCreateRot), its move type and activation, and the move
/// attribute's values in the obstacle info's fields (filled by the move component's own
/// Serialized, read back by the attributes' DeSerialize).
/// </summary>
[Serializable]
public class BaseMovePathInfo : ObstacleComponentFieldInfo
{
    public string createPointName;
    public Vector3 localCreatePos;
    public Vector3 localCreateRot;
    public int MoveType;
    public float MoveTarget_speed;

    public void Serialize(ObstacleMoveComponent moveComp)
    {
        if (moveComp == null)
            return;
        moveComp.Serialized(this);
        MoveType = moveType;
        activeType = moveActiveType;
        if (moveComp.move2TargetAttribute != null)
            MoveTarget_speed = moveComp.move2TargetAttribute.speed;
    }
}
