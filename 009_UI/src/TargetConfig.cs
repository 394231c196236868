/// <summary>
/// 关卡目标配置: the stage types (ModelLevelMessage.levelType) whose count of the round the result
/// screen writes into the target text.
/// </summary>
public class TargetConfig
{
    public enum Type
    {
        ITEM_SCORE = LevelType.KillSpecialEnemy,   //收集道具得分
        ONEROUND = LevelType.GetPickUp,            //一局收集金币
    }
}
