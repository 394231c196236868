/*
 * Loads a list of bullet settings, one per mech and level, from the "MechPropertysConfig" config
 * and answers lookups by mech id and level with a fresh copy of the matching row. Awake publishes
 * the component as the static instance, and Start performs the first load, so a lookup made before
 * Start sees an empty list. When the loader reports that this config changed, the list is loaded
 * again. An editor context-menu command writes a 60-row default file under the same config name.
 */
using UnityEngine;
using System.Collections.Generic;

public class MechPropertyManager : MonoBehaviour {
	public static MechPropertyManager instance;
	// 机甲属性配置列表
	public List<MechPropertyConfig> mechProConfigs = new List<MechPropertyConfig> ();

	void Awake () {
		instance = this;
	}

	public void Initialize(){
		FileUtil.loadConfig<List<MechPropertyConfig>> ("MechPropertysConfig", ref mechProConfigs, OnCfgUpdateResult, false);
		return;
	}

	void Start(){
		Initialize ();
	}

	void OnCfgUpdateResult (string cfgName) {
		if (cfgName == "MechPropertysConfig") {
			Initialize();
		}
	}

	// 根据机甲id和等级获取对应属性
	public MechLevelPropertyConfig GetMechPropertyConfig(int mechId, int level){
		// Searches in list order; the first row whose id and level both match wins, and null comes
		// back when none does. The returned object is new, so callers can change it without
		// touching the loaded list.
		for (int i = 0; i < mechProConfigs.Count; i++) {
			if(mechProConfigs[i].mechId == mechId && 
			   mechProConfigs[i].level == level){
				return new MechLevelPropertyConfig(){
														level = mechProConfigs[i].level,
														cdTime = mechProConfigs[i].cdTime,
														minCdTime = mechProConfigs[i].minCdTime,
														bulletDamage = mechProConfigs[i].bulletDamage,
														bulletNumber = mechProConfigs[i].bulletNumber,
														shootRate = mechProConfigs[i].shootRate,
														bulletOffsets = mechProConfigs[i].bulletOffsets,
														bulletBombDamage = mechProConfigs[i].bulletBombDamage,
														bulletBombRange = mechProConfigs[i].bulletBombRange,
														stunChance = mechProConfigs[i].stunChance,
														passChance = mechProConfigs[i].passChance,
														critChance = mechProConfigs[i].critChance,
														countChance = mechProConfigs[i].countChance,
														countDamage = mechProConfigs[i].countDamage,
														slowTime = mechProConfigs[i].slowTime,
														slowPercent = mechProConfigs[i].slowPercent,
														moveSpeed = mechProConfigs[i].moveSpeed};
			}
		}
		return null;
	}

	[ContextMenu ("创建机甲属性配置文件")]
	public void CreateMechPropertyConfig () {
		List<MechPropertyConfig> proConfigs = new List<MechPropertyConfig> ();
		MechPropertyConfig proConfig;

		// i / 10 and i % 10 + 1 give six ids, 100–105, each with levels 1–10; for example, i = 23
		// gives id 102, level 4.
		for (int i = 0; i < 60; i++) {
			proConfig = new MechPropertyConfig();
			proConfig.mechId = 100 + i / 10;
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

		// Writes under the same name that Initialize reads, so a later load picks up this default
		// list.
		FileUtil.writeConfigToFile<List<MechPropertyConfig>> ("MechPropertysConfig", proConfigs, false);
		return;
	}
}
