/*
 * Serializable particle-effect settings: prefab, parent, duration, follow flag and scale.
 */
using UnityEngine;

[System.Serializable]
public class ATMParticleConfig
{
    public GameObject effect_p;
    public Transform parent_t;
    public float time;
    public bool isFollow;
    public float scale = 1.0F;

}
