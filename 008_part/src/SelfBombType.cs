/// <summary>
/// Chooses whom a self-bomb hits: monsters, players, or both; zero-based values.
/// </summary>
public enum SelfBombType
{
	炸怪物,
	炸玩家,
	炸怪物和玩家
}
