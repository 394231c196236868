/// <summary>
/// Spawn-group layout from a curve (zero) or placed by hand (one).
/// </summary>
public enum SpawnGroupType
{
	曲线,
	手动
}
