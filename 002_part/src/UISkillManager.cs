/*
 * Keeps the weapon skill list. Iniatialize loads the UISkillConfigs table into skills, and
 * GetSkillConfig searches that list by skillId.
 */
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 武器技能管理器
/// </summary>
public class UISkillManager : MonoBehaviour {
    public List<UISkillConfig> skills;
    public static UISkillManager instance;
    private void Awake() {
        instance = this;
    }
    public void Iniatialize() {
        //读取文件
        FileUtil.loadConfig<List<UISkillConfig>>("UISkillConfigs", ref skills, OnCFGUpdate);      
    }
    void OnCFGUpdate(string fileName) {
        // Reruns Iniatialize when the UISkillConfigs name comes back, which reloads the list.
        if (fileName == "UISkillConfigs") {
            Iniatialize();
        }
    }
    public UISkillConfig GetSkillConfig(int skillId) {
        // Searches linearly and returns null when no id matches.
        for(int i = 0; i < skills.Count; i++) {
            if(skills[i].skillId == skillId) {
                return skills[i];
            }
        }
        return null;
    }
    [ContextMenu("写技能配置文件")]
    public void WriteConfig() {
        // Editor menu action. It replaces skills with seven sample entries (ids 1 to 7, initCD 20,
        // unlock level 2) and writes them under the name that Iniatialize reads.
        skills = new List<UISkillConfig>();
        for(int i=0;i<7;i++) {
            UISkillConfig cfg = new UISkillConfig();
            cfg.skillId = i+1;
            cfg.skillName = "技能"+(i+1);
            cfg.skillDes = "这里是技能描述";
            cfg.initCD = 20;
            cfg.skillUnlockLevel = 2;
            cfg.spriteName = "weapon_skill1";
            skills.Add(cfg);
        }
        FileUtil.writeConfigToFile<List<UISkillConfig>>("UISkillConfigs", skills);
    }
}
