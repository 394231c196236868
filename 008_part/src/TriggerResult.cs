/// <summary>
/// Nine trigger outcomes numbered zero to eight; the default, zero, is 角色受伤.
/// </summary>
public enum TriggerResult
{
	角色受伤,
	生成物体,
	点击击飞,
	碰撞击飞,
	加速,
	弹跳,
	主角跟随,
	生成收集物组,
	加速攻击
}
