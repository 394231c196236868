/// <summary>
/// How a spline handles its ends: run once, loop, or set endpoint behaviour.
/// </summary>
public enum SplineWrapMode
{
    ONCE,
    LOOP
}

public enum SplineEndPointsMode
{
    AUTO,
    AUTOCLOSED,
    EXPLICIT
}
