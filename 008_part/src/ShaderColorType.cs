/// <summary>
/// Four shader colour modes, zero-based, so 原色 is the default value.
/// </summary>
public enum ShaderColorType
{
	原色,
	设定色,
	叠加色,
	叠加色带Alpha
}
