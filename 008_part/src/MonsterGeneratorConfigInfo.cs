using System;

/// <summary>
/// The saved form of a MonsterGenerator (ObstacleTriggerInfo.mgCfgs, 怪物生成队列).
/// </summary>
[Serializable]
public class MonsterGeneratorConfigInfo
{
    public int waveId;
    public int monsterID = 1;
    public int count = 1;
    public float delay;
    public float interval = 1f;
    public string createPointName;
    public string pathName;
    public float health;
    public int attackforce;
    public float speed;
}
