using System.Collections.Generic;

/// <summary>
/// 翅膀管理: the wings table (Resources/XML/WingsConfig.xml, one wings item per role) and whether
/// the role being played owns its wings, so the level's model shows them.
/// </summary>
public class WingsManager
{
    static WingsManager _instance;
    public static WingsManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WingsManager();
                _instance.loadData();
            }
            return _instance;
        }
    }

    List<WingsConfig> configList = new List<WingsConfig>();

    void loadData()
    {
        FileUtil.loadConfig<List<WingsConfig>>("WingsConfig", ref configList, null);
    }

    /// <summary>
    /// Whether the current role's wings item is owned (a role without wings has none).
    /// </summary>
    public bool IsGetCurrentWings()
    {
        int roleId = LTUIInterface.instance.GetSelectedRoleId();
        foreach (WingsConfig cfg in configList)
        {
            if (cfg.targetRoleId == roleId)
            {
                Item item = ItemManager.instance.GetItem(cfg.m_WingsId);
                return item.Count > 0;
            }
        }
        return false;
    }
}
