/*
 * Describes one weapon's evolution stages. BindData splits the levelInfo, weaponModel, evoPrice
 * and oneKeyPrice strings into arrays, which the getters index by stage, so BindData must run
 * first. UIArmorManager.Initialize calls it on each loaded entry.
 */
using UnityEngine;
using System;
public class UIArmorConfig {

    public int armorId;//道具ID
    public string weaponDes;//武器描述
    public int levelCount;//武器等级数量
    public string levelInfo;//每个阶级有几个小等级
    public int buyPrice;//购买神光棒价格 -此处购买引用购买神光棒的信息
    public string evoPrice;//每个等级升级价格
    public string oneKeyPrice;//每个等级升级价格
    public string weaponModel;//模型名称
    public int mainSkillId;
    public int mainSkillUnlockLevel;
    public int viceSkillId;

    [NonSerialized]
    private int[] levelInfos;
    private string[] weaponModels;
    private int[] evoPrices;
    private int[] oneKeyPrices;
    public UIArmorLevelConfig GetLevelConfig(int level) {
        return null;
    }
    public void BindData() {
        ConfigAnalyse.StrToIntArry(levelInfo, ref levelInfos);
        ConfigAnalyse.StrToStringArry(weaponModel, ref weaponModels);
        ConfigAnalyse.StrToIntArry(evoPrice, ref evoPrices);
        ConfigAnalyse.StrToIntArry(oneKeyPrice,ref oneKeyPrices);
    }
    public int GetEvoPriceId(int evoLevel) {
        // Stage 3 returns price id 0 without touching the array; any other stage n reads
        // evoPrices[n - 1].
        if(evoLevel == 3) {
            return 0;
        }
        return evoPrices[evoLevel-1];
    }

       
    public int GetMaxEvoLevel() {
        // The number of stages is the number of entries in levelInfo, such as 3 for "5,10,15".
        return levelInfos.Length;
    }
    public int GetOneKeyEvoPrice(int evoLevel) {
        if(evoLevel == 3) {
            return 0;
        }
        return oneKeyPrices[evoLevel - 1];
    }
    /// <summary>
    /// 获取当前进阶最大等级 默认武器0级
    /// </summary>
    /// <param name="evoLevel"></param>
    /// <returns></returns>
    public int GetMaxLevelCurEvo(int evoLevel) {
        // Stages 0 and 1 share the first cap. With "5,10,15", stage 2 caps at 10 and stage 3 caps
        // at 15.
        if(evoLevel == 0) {
            return levelInfos[0];
        }
        else {
            return levelInfos[evoLevel - 1];
        }
    }
    public string[] GetModelStr() {
        return weaponModels;   
    }
}
