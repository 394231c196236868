/*
 * Trigger volume that, when the Player-tagged collider enters, sets the current ground's track
 * node to roadID and then rebuilds the next map.
 */
using UnityEngine;

public class ChangeTrackNode : MonoBehaviour {

    public int roadID=1;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            GroundManager.Instance.curGround.SetTrackNode(this.roadID);
            GroundManager.Instance.ResetNextMapByChangeTrack();
        }
    }
}
