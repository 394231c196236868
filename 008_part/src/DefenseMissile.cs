/*
 * Drops the object straight down at a fixed speed until it has fallen the set height, then
 * explodes. The explosion hides its meshes, spawns the effect, plays a sound and shakes the
 * camera. It then sends a large hurt value to the parent of each nearby obstacle or monster
 * collider, one per frame, and finally destroys itself.
 */
using UnityEngine;
using System.Collections;

public class DefenseMissile : MonoBehaviour
{
    public float height = 10;
    public float speed = 10;
    public float range = 50;
    public GameObject bombParticle;
    private Transform self;
    private float moveDis;
    private Vector3 moveStep;
    private bool isBomb;
    public void Awake()
    {
        self = transform;
        isBomb = false;
    }
    public void Update()
    {
        if (!isBomb)
        {
            moveStep = Vector3.down * speed * Time.deltaTime;
            self.Translate(moveStep);

            moveDis += moveStep.magnitude;
            
            // Setting isBomb stops Update from moving the object or starting the coroutine again.
            if(moveDis>height)
            {
                isBomb = true;
                StartCoroutine(Bomb());
            }
        }
    }

    private IEnumerator Bomb()
    {
        MeshRenderer[] meshRenderers = self.GetComponentsInChildren<MeshRenderer>();
        for(int i=0;i< meshRenderers.Length;i++)
        {
            meshRenderers[i].enabled = false;
        }
        if(bombParticle!=null)
        {
            Instantiate(bombParticle, self.position, Quaternion.identity);
        }
        if (MusicManager.instance != null) MusicManager.instance.PlayMissileBoom();
        CameraFollow.Instance.ShakeCamera();
        Collider[] colliders = Physics.OverlapSphere(self.position, range, 1 << LayerMask.NameToLayer("Obstacle") | 1 << LayerMask.NameToLayer("Monster"));
        for(int i=0;i< colliders.Length;i++)
        {
            // The message goes to the collider's parent object, and parents with no OnHurt
            // receiver are ignored.
            colliders[i].transform.parent.SendMessage("OnHurt", 100000, SendMessageOptions.DontRequireReceiver);
            // Yields one frame per hit. The missile is destroyed only after every collider in
            // range has been processed.
            yield return 1;
        }
        Destroy(gameObject);
    }
}
