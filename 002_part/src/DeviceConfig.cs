/*
 * Holds one device's settings. InitData turns the LevelUpPrices and LevelCDs strings into the
 * integer arrays that the getters index, so it must run before them. GetCurLevelCD feeds in the
 * Level of the ItemManager item whose id is m_DeviceId.
 */
using UnityEngine;
public class DeviceConfig {
    public int m_DeviceId = 0;
    public string m_Name = "神光棒名称";

    public int payConfigId;
    public int targetRoleId;
    public string QualityImg;
    public string m_DeviceDescription;
    public int OneKeyPriceID;
    public string SkillName;//技能名称
    public string SkillIcon;//技能图标
    public string SkillDescription;//技能描述
    public string LevelUpPrices;//升级价格
    public string LevelCDs ; //每个等级的CD                       
    private int[] upgradePrices;
    private int[] levelCD;
    public void InitData() {
        ConfigAnalyse.StrToIntArry(LevelUpPrices, ref upgradePrices);
        ConfigAnalyse.StrToIntArry(LevelCDs, ref levelCD);
    }
    //得到指定等级的CD
    public int GetLevelCd(int level) {
        // Levels 0 and 1 both read the first CD, and levels at or past the array length read the
        // last; other levels read level - 1. With "60,45,30,20,15", level 3 gives 30 and level 7
        // gives 15.
        int index;
        if (level == 0) {
            index = 0;
        }
        else if (level >= levelCD.Length) {
            index = levelCD.Length - 1;
        }
        else {
            index = level - 1;
        }
        return levelCD[index];
    }
    public int GetCurLevelCD() {
        Item _item = ItemManager.instance.GetItem(m_DeviceId);
        return GetLevelCd(_item.Level);
    }
    public int GetLevelUpgradePrice(int level) {
        // Levels above 4 reuse the fourth price, and the index is level - 1, so level must be at
        // least 1; with "31,32,33,34", level 2 gives 32 and level 6 gives 34.
        if(level >= 4) {
            level = 4;
        }
        return upgradePrices[level - 1];
    }
}
