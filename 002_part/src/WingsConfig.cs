/*
 * Holds one wing item's settings. InitData turns LevelUpPrices and LevelValues into the arrays the
 * getters read. GetCurLevelValue uses the Level of the ItemManager item whose id is m_WingsId.
 */
using UnityEngine;

public class WingsConfig {
    public string m_Name = "翅膀名称";
    public int m_WingsId = 0;

    public int payConfigId;
    public int targetRoleId;
    public string QualityImg;
    
    public int OneKeyPriceId;
    public string LevelUpPrices;//升级价格 
    public string LevelValues;//每个等级的效果值  

    private int[] upgradePrices; //升级价格 
    private int[] levelValues;//每个等级的效果值   
    public void InitData() {
        ConfigAnalyse.StrToIntArry(LevelUpPrices, ref upgradePrices);
        ConfigAnalyse.StrToIntArry(LevelValues, ref levelValues);
    }
    //得到指定等级的Buff效果值
    public int GetLevelValue(int level) {
        // Levels 0 and 1 read the first value, levels at or past the array length read the last,
        // and other levels read level - 1.
        int index;
        if (level == 0) {
            index = 0;
        }
        else if (level >= levelValues.Length) {
            index = levelValues.Length - 1;
        }
        else {
            index = level - 1;
        }
        return levelValues[index];
    }
    public int GetCurLevelValue() {
        Item _item = ItemManager.instance.GetItem(m_WingsId);
        return GetLevelValue(_item.Level);
    }
    public int GetLevelUpgradePrice(int level) {
        // Prices stop at the fourth entry and use index level - 1, so level must be at least 1.
        if (level >= 4) {
            level = 4;
        }
        return upgradePrices[level - 1];
    }
}
