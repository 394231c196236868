/// <summary>
/// Spawn wrapping: ONCE is zero and the default, LOOP is one.
/// </summary>
public enum SpawnWrapMode
{
	ONCE,
	LOOP
}
