/// <summary>
/// Three shooter kinds numbered zero to two; 普通 is the unset default.
/// </summary>
public enum ShooterType
{
	普通,
	主角,
	机甲
}
