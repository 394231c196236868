using System;
using UnityEngine;

/// <summary>
/// 烘焙数据: where a building set's buildings stand on a segment (local to the set), by prefab name;
/// kept in Resources/RoadBaking/&lt;segment&gt;_&lt;build id&gt; in DataSerializer's format.
/// </summary>
[Serializable]
public class RoadBakingData
{
    public string[] buildNames;
    public Vector3[] positions;
    public Quaternion[] rotations;
}
