/// <summary>
/// Spawned objects face along the node or the tangent; NODE is zero.
/// </summary>
public enum SpawnOrientationMode
{
	NODE,
	TANGENT
}
