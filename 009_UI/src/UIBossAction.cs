/*
 * Holds one boss's entry on the level map, its avatar sprite and per-level actions, and finds a
 * level's action by scanning levelActions in order.
 */
using System.Collections.Generic;

/// <summary>
/// "BossActionConfig"的一项：关卡地图上一个boss头像，以及它在各关卡中的行动
/// </summary>
public class UIBossAction
{
    public int boosId;          //BossId
    public string spriteName;   //头像图片
    public string actionsId;    //动作ID，","分隔
    public List<levelActionConfig> levelActions = new List<levelActionConfig>();

    /// <summary>
    /// 返回该boss在指定关卡的行动，没有则为null
    /// </summary>
    public levelActionConfig GetLvelConfig(int levelId)
    {
        foreach (levelActionConfig action in levelActions)
        {
            // With duplicate levelIds, the first entry in list order is returned.
            if (action.levelId == levelId)
            {
                return action;
            }
        }
        return null;
    }
}
