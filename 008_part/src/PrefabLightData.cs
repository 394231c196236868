using UnityEngine;

/// <summary>
/// 预设光照数据: the lightmap index and scale-offset of each renderer of a prefab, in the order of
/// GetComponentsInChildren (the PrefabLightConfig data).
/// </summary>
public class PrefabLightData
{
    public string prefabName;
    public int[] lightmapIndex;
    public Vector4[] lightmapScaleOffset;
}
