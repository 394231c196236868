/// <summary>
/// 简单出怪: after delay seconds, count obstacle monsters (obstacle id obstacleID) come out at the
/// trigger's point createPointName, one every interval seconds, moving at speed.
/// </summary>
public class SimpleMonsterGenerator : BaseMonsterGenerator
{
    public int obstacleID = 1;
    public int count = 1;
    public float delay;
    public float interval = 1f;
    public string createPointName;
}
