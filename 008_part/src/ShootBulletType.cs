/// <summary>
/// Three bullet-shooting modes numbered zero to two; 传统 is the default.
/// </summary>
public enum ShootBulletType
{
	传统,
	跟踪,
	点击
}
