using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 烘焙数据接收: hands a building set the baked data of its segment (by the segment object's name
/// and the 0-based build id), read once from Resources/RoadBaking/&lt;name&gt;_&lt;buildId + 1&gt;; null
/// where none is baked.
/// </summary>
public class RoadBakingReceiver : MonoBehaviour
{
    private static RoadBakingReceiver instance;
    public static RoadBakingReceiver Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<RoadBakingReceiver>();
            return instance;
        }
    }

    Dictionary<string, RoadBakingData> datas = new Dictionary<string, RoadBakingData>();

    public RoadBakingData GetRoadBakingData(string segmentName, int buildId)
    {
        string key = segmentName.Replace("(Clone)", "") + "_" + (buildId + 1);
        RoadBakingData data;
        if (!datas.TryGetValue(key, out data))
        {
            TextAsset asset = Resources.Load("RoadBaking/" + key, typeof(TextAsset)) as TextAsset;
            data = asset == null ? null : (RoadBakingData)DataSerializer.Deserialize(asset.bytes, null);
            datas[key] = data;
        }
        return data;
    }
}
