/*
 * Loads a list of bullet settings, one per role and level, from the "RoleBulletPropertysConfig"
 * config and answers lookups by role id and level with a fresh copy of the matching row. Awake
 * publishes the component as the static instance, and Start performs the first load, so a lookup
 * made before Start sees an empty list. When the loader reports that this config changed,
 * Initialize runs again. An editor context-menu command writes a 60-row default file under the
 * same config name.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleBulletPropertyManager : MonoBehaviour {
	public static RoleBulletPropertyManager  instance;
	// 子弹属性配置列表
	public List<RoleBulletPropertyConfig> bulletProConfigs = new List<RoleBulletPropertyConfig> ();

	void Awake () {
		instance = this;
	}

	public void Initialize(){
		FileUtil.loadConfig<List<RoleBulletPropertyConfig>> ("RoleBulletPropertysConfig", ref bulletProConfigs, OnCfgUpdateResult, false);
		return;
	}

	void Start(){
		Initialize ();
	}

	void OnCfgUpdateResult (string cfgName) {
		if (cfgName == "RoleBulletPropertysConfig") {
			Initialize();
		}
	}

	// 根据人物id和等级获取对应属性
	public BulletLevelPropertyConfig GetBulletPropertyConfig(int roleId, int level){
		// Searches in list order; the first row whose role id and level both match wins, and null
		// comes back when none does. The returned object is new, so callers may edit it without
		// changing the loaded list.
		for (int i = 0; i < bulletProConfigs.Count; i++) {
			if(bulletProConfigs[i].roleId == roleId && 
			   bulletProConfigs[i].level == level){
				return new BulletLevelPropertyConfig(){
														level = bulletProConfigs[i].level,
														cdTime = bulletProConfigs[i].cdTime,
														minCdTime = bulletProConfigs[i].minCdTime,
														bulletDamage = bulletProConfigs[i].bulletDamage,
														bulletNumber = bulletProConfigs[i].bulletNumber,
														shootRate = bulletProConfigs[i].shootRate,
														bulletOffsets = bulletProConfigs[i].bulletOffsets,
														bulletBombDamage = bulletProConfigs[i].bulletBombDamage,
														bulletBombRange = bulletProConfigs[i].bulletBombRange,
														stunChance = bulletProConfigs[i].stunChance,
														passChance = bulletProConfigs[i].passChance,
														critChance = bulletProConfigs[i].critChance,
														countChance = bulletProConfigs[i].countChance,
														countDamage = bulletProConfigs[i].countDamage,
														slowTime = bulletProConfigs[i].slowTime,
														slowPercent = bulletProConfigs[i].slowPercent,
														moveSpeed = bulletProConfigs[i].moveSpeed};
			}
		}
		return null;
	}

	[ContextMenu("创建人物子弹属性配置文件")]
	public void CreateBulletPropertyConfig () {
		List<RoleBulletPropertyConfig> proConfigs = new List<RoleBulletPropertyConfig> ();
		RoleBulletPropertyConfig proConfig;

		// i / 10 and i % 10 + 1 give six role ids, 100–105, each with levels 1–10; for example, i
		// = 37 gives role 103, level 8.
		for (int i = 0; i < 60; i++) {
			proConfig = new RoleBulletPropertyConfig();
			proConfig.roleId = 100 + i / 10;
			proConfig.level = i % 10 + 1;
			proConfig.cdTime = 0.0f;
			proConfig.bulletDamage = 1.0f;
			proConfig.bulletNumber = 6;
			proConfig.shootRate = 0.1f;
			proConfig.bulletOffsets = "2,1,0,-1,-2,0";
			proConfig.bulletBombDamage = 0.0f;
			proConfig.bulletBombRange = 0.0f;
			proConfig.stunChance = 0.0f;
			proConfig.passChance = 0.0f;
			proConfig.critChance = 0.0f;
			proConfig.countChance = 0.0f;
			proConfig.countDamage = 0.0f;
			proConfig.slowTime = 0.0f;
			proConfig.slowPercent = 0.0f;
			proConfig.moveSpeed = 0.0f;
			proConfigs.Add(proConfig);
		}

		// Writes under the name Initialize reads, so the next load uses this default list.
		FileUtil.writeConfigToFile<List<RoleBulletPropertyConfig>> ("RoleBulletPropertysConfig", proConfigs, false);
		return;
	}

}
