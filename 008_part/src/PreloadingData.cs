using System.Collections.Generic;

/// <summary>
/// 关卡预加载数据 (PreloadingData/Level&lt;id&gt;): the builds and obstacles a level uses, with how
/// many copies to make at loading, and the 1-based ids of its monsters.
/// </summary>
public class PreloadingData
{
    public List<PreloadingBuildData> buildDataList = new List<PreloadingBuildData>();
    public List<PreloadingObstacleData> obstacleDataList = new List<PreloadingObstacleData>();
    public List<int> monsterDataList = new List<int>();
}
