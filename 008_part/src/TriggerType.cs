/// <summary>
/// Trigger kinds: ordinary (zero), jump up (one), slide down (two), zero-based values.
/// </summary>
public enum TriggerType
{
	普通,
	上跳,
	下滑
}
