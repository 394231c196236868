/// <summary>
/// 游戏状态: the state of the run (start, running, pause, die, level complete) and its mode
/// (normal run, defence, cutscene ...), read by every part of the level.
/// </summary>
public static class Master
{
    public static GameState GameState = GameState.None;
    public static GameState PreGameState = GameState.None;
    public static GameMode gameMode = GameMode.None;
    public static GameMode preGameMode = GameMode.None;
    /// <summary>
    /// 是否可暂停
    /// </summary>
    public static bool canPause;

    /// <summary>
    /// 游戏进行中
    /// </summary>
    public static bool IsGameRun
    {
        get { return GameState == GameState.Running; }
    }

    public static void SetState(GameState state)
    {
        PreGameState = GameState;
        GameState = state;
        HowinLog.Log("GameState: " + state);
    }

    public static void SetGameMode(GameMode mode)
    {
        preGameMode = gameMode;
        gameMode = mode;
    }
}
