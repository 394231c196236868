using System;
using UnityEngine;

/// <summary>
/// 道具刷新信息: where a prop stands in its obstacle group, which prop (spawnID, 1-based into
/// SpawnManager.props), the chance it shows (showRate 0..1) and how long its effect lasts.
/// </summary>
[Serializable]
public class PropSpawnInfo
{
    public int spawnID = 1;
    public PropSpawnType type;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public float showRate = 1f;
    public float duration = 10f;
}
