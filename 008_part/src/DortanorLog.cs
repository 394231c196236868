/// <summary>
/// 日志: the same log as HowinLog.
/// </summary>
public static class DortanorLog
{
    public static void Log(params object[] args)
    {
        HowinLog.Log(args);
    }

    public static void Error(params object[] args)
    {
        HowinLog.Error(args);
    }
}
