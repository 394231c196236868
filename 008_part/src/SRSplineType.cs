/// <summary>
/// 曲线类型
/// </summary>
public enum SRSplineType
{
    SRCatmullRomSpline,
}
