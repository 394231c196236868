/// <summary>
/// 怪物待机移动: the path a monster moves along while it is idle (MonsterControl.UpdateMove), or a
/// fly stay point's own move; the path itself is the obstacle move component's.
/// </summary>
public class MonsterIdleMoveComponent : ObstacleMoveComponent
{
}
