/// <summary>
/// 开蛋来源
/// </summary>
public enum OpenEggFrom
{
    LOTTERY,
}
