/*
 * Thin wrappers over PlayerPrefs: each reader returns the given default for a key that is absent,
 * and each Save overload sets one value and then flushes PlayerPrefs.
 */
using UnityEngine;

/// <summary>
/// 存档: the player's saved values, kept in PlayerPrefs and written at once.
/// </summary>
public static class PlayerUtils
{
    /// <summary>
    /// ItemManager reads each item's count and level through this, falling back to the table's
    /// starting value when the save has none.
    /// </summary>
    public static int GetInt(string key, int defaultValue)
    {
        return PlayerPrefs.GetInt(key, defaultValue);
    }

    public static string GetString(string key, string defaultValue)
    {
        return PlayerPrefs.GetString(key, defaultValue);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public static void Save(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
        PlayerPrefs.Save();
    }
}
