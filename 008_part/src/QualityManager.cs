using UnityEngine;

/// <summary>
/// 画质管理: whether the device is a low one (fewer pooled objects and effects) and whether the
/// graphics run at the lowest quality level (no highlight or extra shader effects).
/// </summary>
public static class QualityManager
{
    /// <summary>
    /// 低端设备
    /// </summary>
    public static bool isLow
    {
        get { return SDKManager.instance.lowDevice; }
    }

    /// <summary>
    /// 最低画质
    /// </summary>
    public static bool lowGraphicsLevel
    {
        get { return isLow || QualitySettings.GetQualityLevel() == 0; }
    }
}
