/*
 * On the first collider entering this trigger after each enable, asks GroundManager to change
 * ground to sceneId and mapId.
 */
using UnityEngine;

public class ChangeSceneAndMap : MonoBehaviour
{

    public int sceneId;
    public int mapId;
    public bool changeCurGround=true;

    bool isTriggered;

    void OnEnable()
    {
        isTriggered = false;
    }

    void OnTriggerEnter(Collider col)
    {
        if (isTriggered) return;


        isTriggered = true;

        GroundManager.Instance.ChangeCurGroundByConfig(sceneId, mapId,changeCurGround);


        
    }

}
