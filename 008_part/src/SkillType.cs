/// <summary>
/// Skill kinds from NONE (zero) to PET_SHEXIAN2 (eleven); reordering renumbers later members.
/// </summary>
public enum SkillType
{
	NONE,
	GrowUp,
	MAGNET,
	SPEEDUP,
	FLY_BY_PET,
	CLEANOBSTACLE,
	SHIELD,
	OBSTACLE_TO_GOLD,
	FLY_BY_ITEM,
	RIDE_DRIVER,
	RIDE_AIRSHIP,
	PET_SHEXIAN2
}
