using System.Collections.Generic;

/// <summary>
/// 宠物管理: the pet table (Resources/XML/petConfig.xml) with one PetAttribute a pet, the pet
/// brought along (-1 for none, kept in the save) and the pets' ages. Pets are the items from 31;
/// the methods take an item id (31 up) or an index (0 up).
/// </summary>
public class PetManager
{
    public const int PET_START_ID = 31;

    private static PetManager _instance;

    public PetConfigs m_PetConfigs = new PetConfigs();

    // 出战的宠物
    public int m_OnBoatPetId;

    // 宠物图集是否已加载: the models of pets not yet hatched are downloaded only then
    public bool IsPetAtlasLoad = false;

    private readonly List<PetAttribute> m_PetAttributes = new List<PetAttribute>();

    public static PetManager SharedPetManager()
    {
        if (_instance == null)
        {
            _instance = new PetManager();
        }
        return _instance;
    }

    private PetManager()
    {
        FileUtil.loadConfig<PetConfigs>("petConfig", ref m_PetConfigs, null, false);
        foreach (PetConfig config in m_PetConfigs.m_Pets)
        {
            m_PetAttributes.Add(new PetAttribute(config));
        }
        m_OnBoatPetId = PlayerUtils.GetInt("pet_on_boat", -1);
    }

    public int GetPetCount()
    {
        return m_PetAttributes.Count;
    }

    /// <summary>
    /// 宠物属性 by item id (31 up) or index (0 up).
    /// </summary>
    public PetAttribute GetPetAttribute(int id)
    {
        if (id >= PET_START_ID)
        {
            id -= PET_START_ID;
        }
        return m_PetAttributes[id];
    }

    public Item GetPetItem(int petId)
    {
        return ItemManager.instance.GetItem(GetPetAttribute(petId).m_PetId);
    }

    public List<PetSkill> GetPetSkills(int petId)
    {
        return GetPetAttribute(petId).m_Config.m_Skills;
    }

    public PetBuff GetPetBuff(int petId)
    {
        return GetPetAttribute(petId).m_Config.m_Buff;
    }

    public int GetSelectedPetId()
    {
        return m_OnBoatPetId;
    }

    /// <summary>
    /// 出战: -1 brings no pet. Dispatches ChangeShowPetEvent.
    /// </summary>
    public void SetSelectedPetId(int petId)
    {
        m_OnBoatPetId = petId;
        PlayerUtils.Save("pet_on_boat", petId);
        GameEventDispatcher.dispatcherEvent(ChangeShowPetEvent.Name, new ChangeShowPetEvent());
    }

    public bool IsPetMaxLevel(int petId)
    {
        return GetPetAttribute(petId).IsMaxLevel();
    }

    public bool IsPetEvolvable(int petId)
    {
        return GetPetAttribute(petId).IsEvolvable();
    }

    public bool IsAllPetGot()
    {
        return GetLockedIds().Count == 0;
    }

    public bool IsAllPetEvoleToMax()
    {
        return GetUnMaxPetIds().Count == 0;
    }

    /// <summary>
    /// 未获得的宠物
    /// </summary>
    public List<int> GetLockedIds()
    {
        List<int> ids = new List<int>();
        foreach (PetAttribute attr in m_PetAttributes)
        {
            if (ItemManager.instance.GetItem(attr.m_PetId).Count <= 0)
                ids.Add(attr.m_PetId);
        }
        return ids;
    }

    /// <summary>
    /// 已获得但未进化满的宠物
    /// </summary>
    public List<int> GetUnMaxPetIds()
    {
        List<int> ids = new List<int>();
        foreach (PetAttribute attr in m_PetAttributes)
        {
            if (ItemManager.instance.GetItem(attr.m_PetId).Count > 0 && attr.m_EvoLevel < attr.GetMaxEvoLevel())
                ids.Add(attr.m_PetId);
        }
        return ids;
    }

    /// <summary>
    /// 孵化: a pet whose egg is opened is at least one day old. Dispatches PetAgeChangeEvent when
    /// the age changes.
    /// </summary>
    public void UpdatePetAge(PetAttribute petAttribute)
    {
        if (petAttribute.m_Age > 0)
            return;
        petAttribute.m_Age = 1;
        petAttribute.SaveAge();
        GameEventDispatcher.dispatcherEvent(PetAgeChangeEvent.Name, new PetAgeChangeEvent(petAttribute.m_PetId));
    }

    public Item CloneItem(int itemId, int count)
    {
        return ItemManager.instance.CloneItem(itemId, count);
    }
}
