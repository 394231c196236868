/*
 * Holds the level configurations and picks the active one by a one-based level ID. The single
 * scene instance is found on first access.
 */
using UnityEngine;
using System.Xml.Serialization;

public class DefenseLevelConfigManager : MonoBehaviour
{
    private static DefenseLevelConfigManager instance;
    public static DefenseLevelConfigManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<DefenseLevelConfigManager>();
            return instance;
        }

    }

    public DefenseLevelConfig levelConfig;
    public DefenseLevelConfig[] levelConfigs;

    public void InitLevelConfig(int levelID)
    {
        // An ID past the array length leaves the current config unchanged. With three entries, ID
        // 3 reads element 2.
        if(levelConfigs!=null&&levelConfigs.Length>=levelID)
        {
            levelConfig = levelConfigs[levelID - 1];
        }
    }
}
[System.Serializable]
public class DefenseLevelConfig
{
    public int id;
    public int skyboxMatID = 1;
    public int startSceneID = 1;
}
