/// <summary>
/// 专属礼包: the exclusive gift pack pushed by GiftsPushManager while its contents (items 31, 304
/// and 854) are not all owned.
/// </summary>
public class zhuanshulibao : IptvPanel
{
    public static void Show(int depth = 0)
    {
        UIManager.instance.ShowPanel(PanelNames.zhuanshulibao, depth);
    }

    public void OnClose()
    {
        UIManager.instance.HidePanel(PanelNames.zhuanshulibao, true);
    }
}
