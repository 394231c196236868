using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// 配置文件: configs are XML written by XmlSerializer. A config is read from the update folder
/// (persistentDataPath) when isupDir is set and a copy is there, else from Resources/XML/name.xml.
/// </summary>
public static class FileUtil
{
    public delegate void OnConfigUpdated(string cfgName);

    /// <summary>
    /// Reads the config into value and answers whether it was found; value stays as it was
    /// otherwise. onUpdated is for a later update of the config, which no server sends here.
    /// </summary>
    public static bool loadConfig<T>(string name, ref T value, OnConfigUpdated onUpdated, bool isupDir = true)
    {
        string text = null;
        string updated = UpdatePath(name);
        if (isupDir && File.Exists(updated))
        {
            text = File.ReadAllText(updated);
        }
        else
        {
            TextAsset asset = Resources.Load<TextAsset>("XML/" + name);
            if (asset != null)
                text = asset.text;
        }
        if (text == null)
        {
            HowinLog.Error("config not found: " + name);
            return false;
        }
        using (StringReader reader = new StringReader(text))
        {
            value = (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
        return true;
    }

    /// <summary>
    /// Writes the config to the update folder, where loadConfig with isupDir finds it.
    /// </summary>
    public static void writeConfigToFile<T>(string name, T value, bool isupDir = true)
    {
        using (StreamWriter writer = new StreamWriter(UpdatePath(name)))
        {
            new XmlSerializer(typeof(T)).Serialize(writer, value);
        }
    }

    public static void writeToFile(byte[] data, string path)
    {
        File.WriteAllBytes(path, data);
    }

    private static string UpdatePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".xml");
    }
}
