/// <summary>
/// Three shooting tutorial steps, numbered zero to two in declaration order.
/// </summary>
public enum ShootTutorialStep
{
	点击屏幕射击,
	使用神光棒技能,
	使用武器技能
}
