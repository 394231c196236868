/*
 * Animation event handlers on the player model: one destroys a named child, two start the
 * single-man battle through attackCtrl, and one spawns a beat particle unless quality is low.
 */
using UnityEngine;

public class PlayerAnimationEventReceiver : MonoBehaviour
{

    /// <summary>
    /// 去掉披风
    /// </summary>
    public void HideCloak()
    {
        Object.Destroy(transform.FindChild("pifeng").gameObject);
    }

    public void ShowSummonButton()
    {
        this.StartBattle();
    }

    /// <summary>
    /// 开始单人战斗
    /// </summary>
    public void StartBattle()
    {
        PlayerControl.Instance.attackCtrl.StartSingleManBattle();
    }

    public void CreateBeatParticle()
    {
        if (!QualityManager.isLow)
        {
            PlayerControl.Instance.attackCtrl.CreateBeatParticle();
        }
    }

}
