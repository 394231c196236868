/// <summary>
/// 怪物移动路径: a named path point of an ObstacleTrigger (made from its saved BaseMovePathInfo)
/// that monsters spawned there copy their move from (MonsterControl.SetMoveConfig), and that camera
/// paths fly along. Type and attributes are those of the obstacle move component.
/// </summary>
public class MonsterMovePathConfig : ObstacleMoveComponent
{
}
