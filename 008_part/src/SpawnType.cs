/// <summary>
/// Spawn categories; trailing Num is four, the count of members before it.
/// </summary>
public enum SpawnType
{
	障碍物,
	收集物,
	道具,
	怪物,
	Num
}
