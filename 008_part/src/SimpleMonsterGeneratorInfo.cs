using System;

/// <summary>
/// The saved form of a SimpleMonsterGenerator (ObstacleTriggerInfo.smgInfos).
/// </summary>
[Serializable]
public class SimpleMonsterGeneratorInfo
{
    public int obstacleID = 1;
    public int count = 1;
    public float delay;
    public float interval = 1f;
    public string createPointName;
    public float health;
    public float speed;
}
