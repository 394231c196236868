using UnityEngine;

/// <summary>
/// One row per role and level; roleId and level are the lookup key and must be set by the data, the
/// rest are the bullet stats for that pair.
/// </summary>
public class RoleBulletPropertyConfig {
	public int roleId;						// 人物id
	public int level;						// 需要达到的等级
	//以上字段需外部填充
	public float bulletDamage;				// 子弹造成的伤害
	public int bulletNumber;				// 子弹每轮发射的数量
	public float shootRate;					// 子弹发射频率
	public string bulletOffsets;			// 子弹的x轴偏移套装
	public float cdTime;					// 发射最快冷却时间
	public float minCdTime;					// 发射最慢冷却时间
	public float bulletBombDamage;			// 子弹爆炸的伤害
	public float bulletBombRange;			// 子弹爆炸的范围
	public float stunChance;				// 子弹眩晕概率
	public float critChance;				// 子弹暴击概率
	public float passChance;				// 子弹穿透概率
	public float countChance;				// 子弹连击概率
	public float countDamage;				// 子弹连击伤害
	public float slowTime;					// 子弹连击减速时间  
	public float slowPercent;				// 子弹连击减速效果
	public float moveSpeed;					// 子弹飞行速度
}

/// <summary>
/// Serializable copy of one row without the role id, handed out so callers never hold the loaded
/// row itself.
/// </summary>
[System.Serializable]
public class BulletLevelPropertyConfig 
{
	/// <summary>
	/// The level this row applies to, copied from the source row.
	/// </summary>
	public int level;						// 需要达到的等级
	public float bulletDamage;				// 子弹造成的伤害
	public int bulletNumber;
	public float shootRate; 
	public string bulletOffsets;
	public float cdTime;
	public float minCdTime;
	public float bulletBombDamage;
	public float bulletBombRange;
	public float stunChance;				// 子弹眩晕概率
	public float critChance;				// 子弹暴击概率
	public float passChance;				// 子弹穿透概率
	public float countChance;				// 子弹连击概率
	public float countDamage;				// 子弹连击伤害
	public float slowTime;					// 子弹连击减速时间  
	public float slowPercent;				// 子弹连击减速效果
	public float moveSpeed;					// 子弹飞行速度
}
