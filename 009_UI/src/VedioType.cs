/// <summary>
/// 视频广告位: the ad slots a rewarded video is asked for in (GMGSDKAssist.AndroidPlayVideo's pos).
/// </summary>
public static class VedioType
{
    /// <summary>
    /// 通用广告位
    /// </summary>
    public const int COMMON = 0;
}
