/// <summary>
/// Spawn-group display: all members together (zero) or in sequence (one).
/// </summary>
public enum SpawnGroupShowType
{
	同时出现,
	顺序出现
}
