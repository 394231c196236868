/*
 * Lazily loaded singleton for level settings, read from the "model_level_config" file. Its default
 * field values apply when loading leaves no instance.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public class ModelLevelConfig {

	public static ModelLevelConfig instance;

    private static void Init()
    {
        // The instance is passed by ref so the loader can assign it, and OnCfgUpdateResult is
        // passed as the update callback.
        FileUtil.loadConfig <ModelLevelConfig>("model_level_config", ref instance, OnCfgUpdateResult, false);
    }

    private static void OnCfgUpdateResult(string cfgName)
    {
        // Other config names are ignored; a match reloads this config through Init.
        if (cfgName == "model_level_config")
        {
            Init();
        }
    }

    public static ModelLevelConfig getInstance()
    {
        if (instance == null)
        {
            Init();
            // Falls back to a default-valued instance, so callers never receive null.
            if (instance == null)
                instance = new ModelLevelConfig();
        }
        return instance;
    }

    public static void CreateDefaultConfig()
    {
        // Writes a fresh default instance to file; the static instance stays untouched.
        ModelLevelConfig instance = new ModelLevelConfig();
        FileUtil.writeConfigToFile<ModelLevelConfig>("model_level_config", instance, false);
    }

    //扫荡药的配置表
    public int endLessPayConfigId = 30;//兑换无尽药的id
    public int physicPayConfigId = 29;//体力药的配置id
    //回一次体力的时间
    public int physicAdd = 10;
}
