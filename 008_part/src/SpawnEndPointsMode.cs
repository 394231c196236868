/// <summary>
/// Spawn endpoint modes: AUTO is zero, AUTOCLOSED one, EXPLICIT two.
/// </summary>
public enum SpawnEndPointsMode
{
	AUTO,
	AUTOCLOSED,
	EXPLICIT
}
