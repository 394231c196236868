using System.Collections.Generic;

/// <summary>
/// 计费点配置: the price table, read once from Resources/XML/PayConfig.xml.
/// </summary>
public class PayConfigManager
{
    private static Dictionary<int, PayConfigItem> configs;

    /// <summary>
    /// 生成默认价格配置文件 (Testing's command): a template of the table, three blank prices, written
    /// to the update folder (tmp_PayConfig.xml) to be filled in by hand.
    /// </summary>
    public PayConfigManager()
    {
        List<PayConfigItem> list = new List<PayConfigItem>();
        list.Add(new PayConfigItem());
        list.Add(new PayConfigItem());
        list.Add(new PayConfigItem());
        FileUtil.writeConfigToFile("tmp_PayConfig", list, false);
    }

    /// <summary>
    /// The price with that id; an id the table lacks has no price at all.
    /// </summary>
    public static PayConfigItem getPayConfig(int priceId)
    {
        if (configs == null)
        {
            configs = new Dictionary<int, PayConfigItem>();
            List<PayConfigItem> list = new List<PayConfigItem>();
            FileUtil.loadConfig("PayConfig", ref list, null, false);
            foreach (PayConfigItem item in list)
                configs[item.id] = item;
        }
        PayConfigItem config;
        if (!configs.TryGetValue(priceId, out config))
        {
            HowinLog.Error("no price " + priceId);
            config = new PayConfigItem();
            config.id = priceId;
        }
        return config;
    }
}
