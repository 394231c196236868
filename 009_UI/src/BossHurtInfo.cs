/// <summary>
/// Data holder for one hit on a boss: the attack type, a world position for display, and the hurt
/// amount as an integer.
/// </summary>
public class BossHurtInfo
{

    public AttackBossType AttackType;
    public UnityEngine.Vector3 ShowWorldPos;
    public int HurtNum;
}
