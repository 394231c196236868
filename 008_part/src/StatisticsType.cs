/// <summary>
/// Statistics categories: obstacles are zero and monsters are one, zero-based values.
/// </summary>
public enum StatisticsType
{
	障碍,
	怪物
}
