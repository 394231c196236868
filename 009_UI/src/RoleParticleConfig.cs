using UnityEngine;

/// <summary>
/// 粒子配置
/// </summary>
[System.Serializable]
public class RoleParticleConfig
{
    /// <summary>
    /// Serializable so each effect entry can be edited inline in the Inspector.
    /// </summary>
    public GameObject effect_p;             // 粒子控制prefab
    public Transform parent_t;              // 父级trans
    public float scale = 1;                 // 缩放
    public float time;                      // 持续时间
    public bool isFollow;                   // 是否跟随
}
