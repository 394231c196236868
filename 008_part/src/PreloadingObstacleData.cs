/// <summary>
/// 预加载障碍: a 1-based obstacle id and the copies made at loading.
/// </summary>
public class PreloadingObstacleData
{
    public int obstacleID;
    public int count;
}
