/*
 * Loads the egg-opening settings and three lists of reward packs into one shared OpenEggData,
 * reached through a static instance that Awake sets. Initialize must run after Awake, and it needs
 * PetManager.SharedPetManager() to return an instance, because item entries are cloned through it.
 * OpenEgg makes sure a pet's model is loaded before it fires the stored callback, either at once
 * or once a coroutine ends. Three static properties keep per-player reward pack indexes in player
 * storage with a fixed offset.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using System.Collections;


public class PetRewardManager : MonoBehaviour
{
    /// <summary>
    /// Null until an instance has woken; if several wake, the last one wins.
    /// </summary>
    private static PetRewardManager m_Instance;

    private OpenEggData m_OpenEggData;

    private Item m_MostRecentRewardItem;

    public delegate void OpenEggCallback();

    /// <summary>
    /// Kept in a field so that LoadPet can call it after the asset load; a second OpenEgg before
    /// that load ends replaces it.
    /// </summary>
    private OpenEggCallback m_OpenEggCb;

    public void Awake()
    {
        m_Instance = this;
    }

    public static PetRewardManager SharedPetRewardManager()
    {
        return m_Instance;
    }

    public void Initialize()
    {
        // InitOpenEggConfig makes a new OpenEggData again, so the three Load calls must come after
        // it or their lists would land on a discarded object.
        m_OpenEggData = new OpenEggData();
        InitOpenEggConfig();
        LoadEggRewardResult();
        LoadRoleEggRewardResult();
        LoadEvolveRewardResult();
    }

    private void InitOpenEggConfig()
    {
        OpenEggConfig openEggConfig = new OpenEggConfig();
        FileUtil.loadConfig<OpenEggConfig>("openEggConfig", ref openEggConfig, null, false);
        m_OpenEggData = new OpenEggData();
        m_OpenEggData.mEvolveInfo = new OpenEggInfo();
        m_OpenEggData.mRole = new OpenEggInfo();
        m_OpenEggData.mPet = new OpenEggInfo();
        ParseOpenEggInfo(openEggConfig.normalEggPrice, openEggConfig.normalEggItems, ref m_OpenEggData.mRole);
        ParseOpenEggInfo(openEggConfig.superEggPrice, openEggConfig.superEggItems, ref m_OpenEggData.mPet);
        ParseOpenEggInfo(openEggConfig.evolveEggPrice, openEggConfig.evolveEggItems, ref m_OpenEggData.mEvolveInfo);
    }

    /// <summary>
    /// priceStr needs at least two comma-separated integers. items holds comma-separated entries of
    /// three underscore-joined integers, so "1_20_1" gives CloneItem(1, 20) at index j with rate 1.
    /// A missing part or a non-number throws.
    /// </summary>
    private void ParseOpenEggInfo(string priceStr, string items, ref OpenEggInfo info)
    {
        // Overwrites the object that InitOpenEggConfig passed in, so the one made there is
        // dropped.
        info = new OpenEggInfo();
        string[] egg_Prices = priceStr.Split(',');
        info.configNormalId = int.Parse(egg_Prices[0]);
        info.configSuperId = int.Parse(egg_Prices[1]);
        string[] array = items.Split(',');
        // EggItems and EggRate are parallel arrays that share each index.
        info.EggItems = new Item[array.Length];
        info.EggRate = new int[array.Length];
        for (int j = 0; j < array.Length; j++)
        {
            string[] array2 = array[j].Split('_');
            info.EggItems[j] = PetManager.SharedPetManager().CloneItem(int.Parse(array2[0]), int.Parse(array2[1]));
            info.EggRate[j] = int.Parse(array2[2]);
        }
    }

    public OpenEggData GetOpenEggData()
    {
        return m_OpenEggData;
    }

    public void LoadEggRewardResult()
    {
        List<EggRewardPack> eggRewardConfig = new List<EggRewardPack>();
        FileUtil.loadConfig<List<EggRewardPack>>("petEggRewardPackConfig", ref eggRewardConfig, null, false);
        // A null or empty list skips parsing but is still stored, so readers of these fields can
        // get null.
        if (eggRewardConfig != null && eggRewardConfig.Count > 0)
        {
            int count = eggRewardConfig.Count;
            for (int i = 0; i < count; i++)
            {
                EggRewardPack eggRewardPack = eggRewardConfig[i];
                eggRewardPack.Parse();
            }
        }
        m_OpenEggData.m_eggRewardPacks = eggRewardConfig;
    }
    public void LoadEvolveRewardResult()
    {
        List<EggRewardPack> eggRewardConfig = new List<EggRewardPack>();
        FileUtil.loadConfig<List<EggRewardPack>>("evolveEggRewardPackConfig", ref eggRewardConfig, null, false);
        if (eggRewardConfig != null && eggRewardConfig.Count > 0)
        {
            int count = eggRewardConfig.Count;
            for (int i = 0; i < count; i++)
            {
                EggRewardPack eggRewardPack = eggRewardConfig[i];
                eggRewardPack.Parse();
            }
        }
        m_OpenEggData.m_evolveEggRewardPacks = eggRewardConfig;
    }

    public void LoadRoleEggRewardResult()
    {
        List<EggRewardPack> eggRewardConfig = new List<EggRewardPack>();
        FileUtil.loadConfig<List<EggRewardPack>>("roleEggRewardPackConfig", ref eggRewardConfig, null, false);
        if (eggRewardConfig != null && eggRewardConfig.Count > 0)
        {
            int count = eggRewardConfig.Count;
            for (int i = 0; i < count; i++)
            {
                EggRewardPack eggRewardPack = eggRewardConfig[i];
                eggRewardPack.Parse();
            }
        }
        m_OpenEggData.m_roleEggRewardPacks = eggRewardConfig;
    }


    public Item GetMostRecentRewardItem()
    {
        return m_MostRecentRewardItem;
    }

    public bool OpenEgg(int petId, OpenEggCallback callBack)
    {
        m_OpenEggCb = callBack;
        PetModelManager petModelManager = PetModelManager.SharedPetModelManager();
        PetAttribute petAttribute = PetManager.SharedPetManager().GetPetAttribute(petId);
        PetManager.SharedPetManager().UpdatePetAge(petAttribute);
        // A null slot means this pet's model is not loaded yet.
        if (petModelManager.m_PetModels[petId] == null)
        {
            // A false result means the callback will run later, from LoadPet; true means it has
            // already run.
            StartCoroutine("LoadPet", petId);
            return false;
        }
        if (m_OpenEggCb != null) m_OpenEggCb();
        return true;

    }

    private IEnumerator LoadPet(int petId)
    {
        // Yielding the coroutine started on PetModelManager waits until LoadPetAsset has finished,
        // so the model exists when the callback runs.
        yield return PetModelManager.SharedPetModelManager().StartCoroutine("LoadPetAsset", petId);
        if (m_OpenEggCb != null) m_OpenEggCb();
    }

    public static int CurrentEggRewardPackIndex
    {
        get
        {
            // TryParse sets outValue to 0 when the stored text is not a number.
            int outValue = -1;
            string str = PlayerUtils.GetString("c_egg_reward_pack_id", string.Concat(22));
            int.TryParse(str, out outValue);
            // Storage holds index + 23, but each read adds one and saves the result back, so every
            // read moves the index on. With the default "22", the first read gives 22 + 1 − 23 = 0
            // and saves "23"; the next read gives 1.
            outValue++;
            outValue -= 23;
            CurrentEggRewardPackIndex = outValue;
            return outValue;
        }
        set
        {
            PlayerUtils.Save("c_egg_reward_pack_id", string.Concat(value + 23));
        }
    }

    public static int CurrentEvolveEggRewardPackIndex
    {
        get
        {
            int outValue = -1;
            // Same scheme with offset 26: the default "25" gives 0 on the first read and saves
            // "26".
            string str = PlayerUtils.GetString("c_evolve_egg_reward_pack_id", string.Concat(25));
            int.TryParse(str, out outValue);
            outValue++;
            outValue -= 26;
            CurrentEvolveEggRewardPackIndex = outValue;
            return outValue;
        }
        set
        {
            PlayerUtils.Save("c_evolve_egg_reward_pack_id", string.Concat(value + 26));
        }
    }

    public static int CurrentRoleEggRewardPackIndex
    {
        get
        {
            int outValue = -1;
            // Same scheme and offset as the pet egg index, but under its own key.
            string str = PlayerUtils.GetString("c_role_egg_reward_pack_id", string.Concat(22));
            int.TryParse(str, out outValue);
            outValue++;
            outValue -= 23;
            CurrentRoleEggRewardPackIndex = outValue;
            return outValue;
        }
        set
        {
            PlayerUtils.Save("c_role_egg_reward_pack_id", string.Concat(value + 23));
        }
    }

    /// <summary>
    /// Editor menu action that overwrites both config files: one pack with id 1, and an
    /// OpenEggConfig with default values.
    /// </summary>
    [ContextMenu("默认十连抽配置")]
    public void CreateDefaultEggRewardPack()
    {
        List<EggRewardPack> list = new List<EggRewardPack>();
        EggRewardPack egg = new EggRewardPack();
        egg.id = 1;
        // Ten comma-separated entries, each of three underscore-joined integers.
        egg.content = "1_20_1,2_1000_1,1040_1_1,4_1_1,20_1_1,3_1_1,21_1_1,800_1_1,1150_1_1,51_1_1";
        list.Add(egg);
        FileUtil.writeConfigToFile<List<EggRewardPack>>("petEggRewardPackConfig", list, false);
        FileUtil.writeConfigToFile<OpenEggConfig>("openEggConfig", new OpenEggConfig(), false);
    }
}
