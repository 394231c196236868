/*
 * Static avatar lookup loaded from the avatarCfg config into an id map and an ordered list, and
 * reloaded when that config reports an update. Unknown ids resolve to a shared placeholder with id
 * -1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UIAvatarManager 
{
    const string AvatarCfgName = "avatarCfg";

    static Dictionary<int, AvatarItem> avatars = new Dictionary<int, AvatarItem>();
    static List<AvatarItem> avatarItems = new List<AvatarItem>();
    
    static AvatarItem EmptyAvatar = new AvatarItem { id = -1, spriteName = "" };

    #region 配置表
    static UIAvatarManager()
    {
        LoadCfg();
    }

    static void LoadCfg()
    {
        List<AvatarItem> items = new List<AvatarItem>();
        FileUtil.loadConfig<List<AvatarItem>>(UIAvatarManager.AvatarCfgName, ref items, OnCfgUpdate, false);
        // A null or empty result keeps the current tables. A duplicate id makes Dictionary.Add
        // throw after the tables were cleared.
        if(items != null && items.Count > 0)
        {
            int count = items.Count;
            avatars.Clear();
            avatarItems.Clear();
            for (int i = 0; i < count; i++)
            {
                avatars.Add(items[i].id, items[i]);
                avatarItems.Add(items[i]);
            }
        }
    }

    static void OnCfgUpdate(string cfgName)
    {
        if (cfgName != UIAvatarManager.AvatarCfgName)
        {
            return;
        }

        LoadCfg();
    }

    #endregion

    /// <summary>
    /// Empty, but calling it triggers the static constructor and so loads the config.
    /// </summary>
    public static void Initialize()
    {

    }

    public static AvatarItem GetAvatar(int avatarId)
    {
        if (avatars.ContainsKey(avatarId))
            return avatars[avatarId];
        else
            return EmptyAvatar;
    }

    public static List<AvatarItem> GetAllAvatars()
    {
        // Returns the live list, not a copy.
        return avatarItems;
    }

    public static int GetRandomAvatarId()
    {        
        // Random.Range with ints excludes the upper bound, so a key from 1 to the entry count is
        // drawn. This expects ids numbered 1 to Count; a missing key throws KeyNotFoundException.
        return avatars[UnityEngine.Random.Range(1, avatars.Count + 1)].id;
    }

    public static void CreateDefaultAvatarCfg()
    {
        List<AvatarItem> items = new List<AvatarItem>();

        AvatarItem item = new AvatarItem();
        items.Add(item);

        item = new AvatarItem();
        items.Add(item);

        item = new AvatarItem();
        items.Add(item);

        FileUtil.writeConfigToFile<List<AvatarItem>>(UIAvatarManager.AvatarCfgName, items, false);

    }
}


[Serializable]
public class AvatarItem
{
    public int id = 0;
    public string spriteName = "";

}
