using System.Collections.Generic;

/// <summary>
/// 关卡掉落管理: the items dropped in the current level, counted by item id; a level starts with
/// none.
/// </summary>
public static class ItemDropMgr
{
    private static readonly Dictionary<int, int> levelDrops = new Dictionary<int, int>();

    public static void LevelInit()
    {
        levelDrops.Clear();
    }
}
