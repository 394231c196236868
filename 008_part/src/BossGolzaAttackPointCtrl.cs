using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 格尔扎攻击点: the boss's attack point sets (AttackPointTRs, also picked directly by index in the
/// tutorial) and the gap between two points appearing.
/// </summary>
public class BossGolzaAttackPointCtrl : MonoBehaviour
{
    public AttackPointData[] AttackPointTRs;
    public float attackPointShowGapTime = 0.3f;

    /// <summary>
    /// One of the sets made for the attack (at random when several are), or null when none is.
    /// </summary>
    public AttackPointData GetAttackPointDataByAttackID(int attackID)
    {
        List<AttackPointData> list = new List<AttackPointData>();
        foreach (AttackPointData data in AttackPointTRs)
        {
            if (data.attackID == attackID) list.Add(data);
        }
        if (list.Count == 0) return null;
        return list[Random.Range(0, list.Count)];
    }
}
