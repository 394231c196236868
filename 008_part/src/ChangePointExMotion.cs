using System;

/// <summary>
/// 变点附加动作: what an obstacle does on reaching one of its change points (changePoints) —
/// nothing, or wait waitTime seconds.
/// </summary>
[Serializable]
public class ChangePointExMotion
{
    public CPExMotionType type = CPExMotionType.无;
    public float waitTime;
}
