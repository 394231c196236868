using UnityEngine;
/// <summary>
/// 武器小级别配置
/// </summary>
public class UIArmorLevelConfig  {
        
    public int levelId;//等级ID
    public int starCount;//小等级数量 
    public int upgradeCount;//升级所需进度
    public int demage;//武器伤害
    public int crit;//武器暴击率 
    public int penetration;//武器穿透
    public string upgradePrice;//升级所需价格
    public int quality;//品级,3蓝，4紫 


}
