using UnityEngine;

/// <summary>
/// 攻击点配置: one attack of the Golza boss: the points (trans) the player must shoot down while
/// the attack is cast, the cast time (duration) and the damage the boss takes when all are down.
/// </summary>
[System.Serializable]
public class AttackPointData
{
    public int attackID = 1;
    public Transform[] trans;
    public float duration = 3f;
    public float damage = 100f;
}
