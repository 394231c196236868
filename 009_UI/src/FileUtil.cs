using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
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
            value = (T)Serializer(typeof(T)).Deserialize(reader);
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
            Serializer(typeof(T)).Serialize(writer, value);
        }
    }

    public static void writeToFile(byte[] data, string path)
    {
        File.WriteAllBytes(path, data);
    }

    /// <summary>
    /// A property whose setter is not public is left out, as the engine's serializer does (e.g.
    /// RolePropertyConfig.Experience, kept in the save).
    /// </summary>
    private static XmlSerializer Serializer(Type type)
    {
        XmlAttributeOverrides overrides = new XmlAttributeOverrides();
        IgnoreUnsettable(type, overrides, new HashSet<Type>());
        return new XmlSerializer(type, overrides);
    }

    private static void IgnoreUnsettable(Type type, XmlAttributeOverrides overrides, HashSet<Type> seen)
    {
        if (type.IsArray)
            type = type.GetElementType();
        if (type.IsPrimitive || type == typeof(string) || !seen.Add(type))
            return;
        foreach (Type arg in type.GetGenericArguments())
            IgnoreUnsettable(arg, overrides, seen);
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            IgnoreUnsettable(field.FieldType, overrides, seen);
        foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.SetMethod != null && !property.SetMethod.IsPublic)
                overrides.Add(type, property.Name, new XmlAttributes { XmlIgnore = true });
        }
    }

    private static string UpdatePath(string name)
    {
        return Path.Combine(Application.persistentDataPath, name + ".xml");
    }
}
