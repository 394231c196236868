/*
 * Receives a monster's animation events: attack events only log, EndHurt does nothing, and
 * CreateMonster forwards ThrowLittlrMonster to the parent, ignored if unhandled.
 */
using UnityEngine;

public class MonsterAnimReceiver : MonoBehaviour
{
    public MonsterControl monsterCtrl;

    public void DoAttack(int attackId)
    {
        HowinLog.Log("DoAttack : " + attackId);
    }

    public void EndAttack()
    {
        HowinLog.Log("EndAttack ");
    }

    public void EndHurt()
    {
    }

    public void CreateMonster()
    {
        transform.parent.SendMessage("ThrowLittlrMonster",SendMessageOptions.DontRequireReceiver);
    }
}
