/// <summary>
/// Spawn-group activation by default distance, custom distance, or trigger; zero-based.
/// </summary>
public enum SpawnGroupTriggerType
{
	默认距离激活,
	自定义距离激活,
	触发器激活
}
