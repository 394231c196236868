/// <summary>
/// 武器技能配置信息
/// </summary>
public class UISkillConfig  {
    public int skillId;//技能id
    public string skillName;//技能名称
    public int initCD;//初始CD时间
    public int skillUnlockLevel;//技能解锁需要的武器级    
    public string skillDes;//技能描述    
    public string spriteName;//技能icon贴图

}
