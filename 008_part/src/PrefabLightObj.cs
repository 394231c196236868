using UnityEngine;

/// <summary>
/// 光照对象: on a level's scene prefab, the object whose renderers get the recorded lightmap data.
/// </summary>
public class PrefabLightObj : MonoBehaviour
{
    public GameObject prefabLightObj;
}
