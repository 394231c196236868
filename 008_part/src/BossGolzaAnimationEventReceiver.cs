using UnityEngine;

/// <summary>
/// 格尔扎模型的动画事件: the model's clips (attack, cast, hurt) send their events to the model's
/// object; this passes them on to the boss (BossGolzaCtrl) on the model's parent.
/// </summary>
public class BossGolzaAnimationEventReceiver : MonoBehaviour
{
    BossGolzaCtrl Boss { get { return GetComponentInParent<BossGolzaCtrl>(); } }

    public void OnAttackAnimStart(int attackId)
    {
        Boss.OnAttackAnimStart(attackId);
    }

    public void OnAttackAnimEnd()
    {
        Boss.OnAttackAnimEnd();
    }

    public void OnHurtAnimEnd()
    {
        Boss.OnHurtAnimEnd();
    }

    public void CreateLaser()
    {
        Boss.CreateLaser();
    }
}
