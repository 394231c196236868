/*
 * Listens for OtherAniEvent while enabled and unsubscribes when disabled. It plays the named clip
 * on its Animation when the event's id matches AniObjID and the sending GameObject is close
 * enough.
 */
using UnityEngine;

public class OtherAniEventReceiver : MonoBehaviour
{
    public int AniObjID;
    public float receiverDistance = 50;
    public Animation ani;

    void OnEnable()
    {
        GameEventDispatcher.addListener(OtherAniEvent.Name, OnGetAniEvt);
    }

    void OnDisable()
    {
        GameEventDispatcher.removeListener(OtherAniEvent.Name, OnGetAniEvt);
    }

    private void OnGetAniEvt(object sender, GameEvent evt)
    {
        OtherAniEvent aniEvt = (OtherAniEvent)evt;

        // The sender must be nearer than both receiverDistance and the event's limitDis, so the
        // smaller of the two limits decides.
        if (aniEvt.id == AniObjID)
        {
            GameObject obj = sender as GameObject;
            if (Vector3.Distance(obj.transform.position, this.transform.position) < this.receiverDistance)
            {
                if (Vector3.Distance(obj.transform.position, this.transform.position) < aniEvt.limitDis)
                    ani.Play(aniEvt.name);
            }
        }
    }
}
