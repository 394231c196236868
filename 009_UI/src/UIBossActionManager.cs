/// <summary>
/// boss相关的现在还是按照初版的，将boss相关的信息在同一个configs中存放
/// </summary>

using UnityEngine;
using System.Collections.Generic;
using System.Linq;


#region 关卡动画配置的数据结构
/// <summary>
/// One boss's action within one level, as read from config.
/// </summary>
public class levelActionConfig
{
    public int actionId;    //动画类型
    public int levelId; //关卡ID
    public int positionId;  //位置
    /// <summary>
    /// Filled in at runtime by GetBossActions from the owning boss entry.
    /// </summary>
    [System.NonSerialized]
    public int boosId;      //行动的BossId
    public UIBossActionType acType; //行动动作类型
    public int targetId;   //目标ID
    public string spriteName;
}
#endregion

//boss动画管理器
public class UIBossActionManager : MonoBehaviour
{
    private List<UIBossAction> bossConfigs = new List<UIBossAction>();
    private List<levelActionConfig> levelActions = new List<levelActionConfig>();

    /// <summary>
    /// Assigned in Awake, so it stays null until this component has awoken, and the last instance
    /// to wake replaces any earlier one.
    /// </summary>
    public static UIBossActionManager instance;
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Loads boss configs into bossConfigs. OnCfgUpdateResult calls this again to reload when
    /// FileUtil reports that BossActionConfig changed.
    /// </summary>
    public void Initialize()
    {
        FileUtil.loadConfig("BossActionConfig", ref this.bossConfigs, this.OnCfgUpdateResult, false);
    }

    void OnCfgUpdateResult(string cfgName)
    {
        if (cfgName == "BossActionConfig")
        {
            this.Initialize();
        }
    }

    /// <summary>
    /// 返回bossID对应的信息
    /// </summary>
    /// <param name="bossID"></param>
    /// <returns></returns>
    public UIBossAction GetBossAction(int booID)
    {
        // The first entry with a matching id wins. Returns null if no boss matches.
        foreach (var boss in this.bossConfigs)
        {
            if (boss.boosId == booID)
            {
                return boss;
            }
        }
        return null;
    }

    /// <summary>
    /// 返回关卡中所有Boss的levelActionConfig信息，按位置排序
    /// </summary>
    /// <param name="levelId"></param>
    /// <returns></returns>
    public List<levelActionConfig> GetBossActions(int levelId)
    {
        // For each boss that has an entry for the level, writes the boss's id and sprite name onto
        // the returned entry before collecting it.
        List<levelActionConfig> configList = new List<levelActionConfig>();
        for (int i = 0; i < bossConfigs.Count; i++)
        {
            levelActionConfig lvActionC = bossConfigs[i].GetLvelConfig(levelId);
            if (lvActionC != null)
            {
                lvActionC.boosId = bossConfigs[i].boosId;
                lvActionC.spriteName = bossConfigs[i].spriteName;
                configList.Add(lvActionC);
            }
        }

        // Sorts by positionId in ascending order. For example, bosses at positions 3 and 1 come
        // back in the order 1, 3.
        return configList.OrderBy(s => s.positionId).ToList();
    }


    [ContextMenu("修改boss动画配置文件")]
    void CreateBossActionConfig()
    {
        // This is the same list object, so the loaded configs in memory are changed as well as the
        // file.
        List<UIBossAction> configList = bossConfigs;
        for (int i = 0; i < configList.Count; i++)
        {
            configList[i].actionsId = "1,2,3";
        }
        FileUtil.writeConfigToFile<List<UIBossAction>>("BossActionConfig", configList, false);
    }

    [ContextMenu("修改关卡动画配置文件")]
    void CreateLevelConfig()
    {
        List<levelActionConfig> actions = new List<levelActionConfig>();
        // Writes four sample entries whose action, level and position ids all run 1 to 4 together.
        for (int i = 0; i < 4; i++)
        {
            levelActionConfig acc = new levelActionConfig();
            acc.actionId = i + 1;
            acc.levelId = i + 1;
            acc.positionId = i + 1;
            actions.Add(acc);
        }
        FileUtil.writeConfigToFile<List<levelActionConfig>>("BossActionLevelConfig", actions, false);
    }
}
