/*
 * Bomb that, once something sets enable to true, damages the pet boss by demageNum when Bomb is
 * called. It also spawns an optional particle prefab and then destroys its parent object.
 */
using UnityEngine;

public class BossHurtBomb : MonoBehaviour
{
    public GameObject parPrefab;
    public float demageNum = 20f;
    public float enableTime = 1f;
    public bool enable = false;

    private float Timer = 0f;

    void Update()
    {
    }

    void OnEnable()
    {
        // Every enable disarms the bomb, so Bomb does nothing until enable is set again.
        enable = false;
    }

    public void Bomb()
    {
        if (!enable)
            return;

        if(PetBossCtrl.Instance != null)
        {
            PetBossCtrl.Instance.OnBallHurt(demageNum);
        }
        if(parPrefab != null)
        {
            GameObject parGo = Instantiate(parPrefab, transform.position, Quaternion.identity) as GameObject;
        }
        // Destroys the parent, so this object must have one.
        Destroy(transform.parent.gameObject);
    }

    void OnCollisionEnter(Collision collisionInfo)
    {
        HowinLog.Log("collision" + collisionInfo.gameObject.name);
    }
    
}
