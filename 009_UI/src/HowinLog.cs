using UnityEngine;

/// <summary>
/// 日志: prints the game's log through the engine's Debug.
/// </summary>
public static class HowinLog
{
    public static void Log(params object[] args)
    {
        Debug.Log(string.Join(" ", args));
    }

    public static void Error(params object[] args)
    {
        Debug.LogError(string.Join(" ", args));
    }
}
