/// <summary>
/// Spawn-group effects: in place, steady fall, or parabola; zero-based values.
/// </summary>
public enum SpawnGroupEffectType
{
	原地生成,
	匀速下落,
	抛物线
}
