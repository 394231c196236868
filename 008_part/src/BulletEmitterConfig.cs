using UnityEngine;

/// <summary>
/// 发射器配置: the fire points of one emitter setting, the bullet they fire and the shots per
/// second.
/// </summary>
[System.Serializable]
public class BulletEmitterConfig
{
    public Transform[] firePoint = new Transform[0];
    public GameObject bulletPrefab;
    public float shootRate = 4f;
    public float range = 40f;
}
