/*
 * Passes a DoAttack call made on this object on to the assigned helper controller.
 */
using UnityEngine;

public class HelpNPCAnimReceiver : MonoBehaviour
{
	public HelpNPCController helpNpcCtrl;

	public void DoAttack()
	{
		helpNpcCtrl.DoAttack();
	}
}
