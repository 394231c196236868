/// <summary>
/// 本局动态数据: the current run's distance (metres) and score, read by the NPC activity, the pause
/// panel and the debug label.
/// </summary>
public static class DynamicData
{
    public static float RunDistance;
    public static float RunScore;
}
