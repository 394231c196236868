/// <summary>
/// Kinds of shader property change: decimal, colour or integer values.
/// </summary>
public enum ShaderPropertyType
{
    小数变化,
    颜色变化,
    整数变化
}
