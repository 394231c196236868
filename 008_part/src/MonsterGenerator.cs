/// <summary>
/// 怪物生成器: one entry of a trigger's monster queue (复杂出怪). In wave waveId, after delay
/// seconds, count monsters of monsterID come out at the trigger's point createPointName, one every
/// interval seconds, with the generator's health, attack force and speed, moving along the path
/// point pathName when one is named.
/// </summary>
[System.Serializable]
public class MonsterGenerator : BaseMonsterGenerator
{
    public int waveId;
    public int monsterID = 1;
    public int count = 1;
    public float delay;
    public float interval = 1f;
    public string createPointName;
    public string pathName;
}
