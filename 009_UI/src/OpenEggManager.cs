using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 开蛋(抽奖)管理: draws the lottery's rewards from PetRewardManager's egg data. A single draw is
/// one item by the eggs' rates; a ten draw is the next reward pack ("petEggRewardPackConfig", in
/// order, the save's pack cursor moving on) or, once the packs are used up, ten draws by the
/// rates. A pet drawn is hatched through PetRewardManager.OpenEgg, which loads its model.
/// </summary>
public class OpenEggManager
{
    public const int TEN_COUNT = 10;

    private static OpenEggManager _instance;

    public static OpenEggManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenEggManager();
            }
            return _instance;
        }
    }

    private OpenEggManager()
    {
        PetRewardManager.SharedPetRewardManager().Initialize();
    }

    public Item GetSingleItem(OpenEggFrom from)
    {
        Item item = GetRandomItem(GetEggInfo(from));
        OpenPetEgg(item);
        return item;
    }

    /// <summary>
    /// 十连抽: itemId -1 takes the next pack; another id takes the pack made for that item.
    /// </summary>
    public OpenEggItem GetOpenEggItem(OpenEggFrom from, int itemId)
    {
        List<EggRewardPack> packs = PetRewardManager.SharedPetRewardManager().GetOpenEggData().m_eggRewardPacks;
        EggRewardPack pack = null;
        if (packs != null)
        {
            if (itemId != -1)
            {
                pack = packs.Find(p => p.itemId == itemId);
            }
            else
            {
                int index = PetRewardManager.CurrentEggRewardPackIndex;
                if (index >= 0 && index < packs.Count)
                    pack = packs[index];
            }
        }

        OpenEggItem result = new OpenEggItem();
        if (pack != null)
        {
            result.items.AddRange(pack.getItems());
        }
        else
        {
            OpenEggInfo info = GetEggInfo(from);
            for (int i = 0; i < TEN_COUNT; i++)
            {
                result.items.Add(GetRandomItem(info));
            }
        }
        foreach (Item item in result.items)
        {
            OpenPetEgg(item);
        }
        return result;
    }

    private OpenEggInfo GetEggInfo(OpenEggFrom from)
    {
        return PetRewardManager.SharedPetRewardManager().GetOpenEggData().mPet;
    }

    /// <summary>
    /// 按概率随机一个物品: a copy of the item, to be granted by the caller.
    /// </summary>
    private Item GetRandomItem(OpenEggInfo info)
    {
        int total = 0;
        foreach (int rate in info.EggRate)
        {
            total += rate;
        }
        int roll = Random.Range(0, total);
        for (int i = 0; i < info.EggItems.Length; i++)
        {
            roll -= info.EggRate[i];
            if (roll < 0)
                return ItemManager.instance.CloneItem(info.EggItems[i].itemId, info.EggItems[i].Count);
        }
        return ItemManager.instance.CloneItem(info.EggItems[0].itemId, info.EggItems[0].Count);
    }

    private void OpenPetEgg(Item item)
    {
        if (item.tag == "pet")
        {
            PetRewardManager.SharedPetRewardManager().OpenEgg(item.itemId - PetManager.PET_START_ID, null);
        }
    }

    public static void CreateDefaultCfg()
    {
        PetRewardManager.SharedPetRewardManager().CreateDefaultEggRewardPack();
    }
}
