/// <summary>
/// 曲线工厂: a new curve of the asked type.
/// </summary>
public class SRSplineFactory
{
    /// <summary>
    /// Hands out a new curve on each call from one factory made on first use; every type, listed or
    /// not, gets a Catmull-Rom curve.
    /// </summary>
    private static SRSplineFactory instance;
    public static SRSplineFactory Instance
    {
        get
        {
            if (instance == null) instance = new SRSplineFactory();
            return instance;
        }
    }

    public ISRSpline GetInstance(SRSplineType type)
    {
        switch (type)
        {
            case SRSplineType.SRCatmullRomSpline:
            // Values with no case of their own share this return.
            default:
                return new SRCatmullRomSpline();
        }
    }
}
