/// <summary>
/// 减速信息: how long a hit slows the monster and the speed percent it keeps meanwhile.
/// </summary>
public class SlowInfo
{
    public float slowTime;
    public float slowPercent;
}
