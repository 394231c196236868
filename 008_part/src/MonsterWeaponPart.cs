using UnityEngine;

/// <summary>
/// 怪物武器部件: a monster's separately animated weapon (a gun arm, a turret); MonsterAttack plays
/// its attack clip with the monster's attack and its idle clip when the monster goes back to idle.
/// </summary>
public class MonsterWeaponPart : MonoBehaviour
{
    public Animation weaponAnim;
    public AnimationClip attackAnim;
    public AnimationClip idleAnim;

    public void PlayAttackAni()
    {
        if (weaponAnim != null && attackAnim != null)
        {
            weaponAnim[attackAnim.name].time = 0;
            weaponAnim.Play(attackAnim.name);
        }
    }

    public void PlayIdleAni()
    {
        if (weaponAnim != null && idleAnim != null)
            weaponAnim.Play(idleAnim.name);
    }
}
