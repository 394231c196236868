/*
 * Passes a DoAttack call made on this object on to the assigned cutscene controller.
 */
using UnityEngine;

public class NPCCGAnimReceiver : MonoBehaviour
{
	public NPCCGController NpcCGCtrl;

	public void DoAttack()
	{
		NpcCGCtrl.DoAttack();
	}
}
