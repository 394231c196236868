/*
 * Stores a bullet emitter config on a game object via SetData, plus a fire-position holder.
 */
using UnityEngine;

/// <summary>
/// 保存发射器的配置
/// </summary>
public class BulletEmitterConfigBehavior : UnityEngine.MonoBehaviour
{
    BulletEmitterConfig emitterConfig;

    public void SetData(BulletEmitterConfig emitterConfig)
    {
        this.emitterConfig = emitterConfig;
    }
}

public class TempBulletEmitterConfigData
{
    /// <summary>
    /// Defaults to Vector3.zero until assigned.
    /// </summary>
    public Vector3 firepos;
}
