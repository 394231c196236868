/*
 * Ends the level once, when a collider tagged "Player" enters; the flag resets each time the
 * object is enabled, so a reused trigger can fire again.
 */
using UnityEngine;

public class LevelEndTrigger : MonoBehaviour {

    public bool isTriggered = false;
    void OnEnable()
    {
        isTriggered = false;
    }
    void OnTriggerEnter(Collider col)
    {
        
        if(col.CompareTag("Player"))
        {
            if (!isTriggered)
            {
                isTriggered = true;
                   LevelModelManager.Instance.OnLevelEnd(false);
            }
        }
    }
}
