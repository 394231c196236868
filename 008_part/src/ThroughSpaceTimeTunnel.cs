/*
 * On enable, fetches the current role's model and fires its ThroughTunnelTrigger. It then
 * reparents the model under roleContainer with zero local offset and rotation, and schedules this
 * object's destruction after lifeTime seconds.
 */
using UnityEngine;

public class ThroughSpaceTimeTunnel : MonoBehaviour
{
    public float lifeTime = 3f;

    private Animator animator;

    public Transform roleContainer;

    public void OnEnable()
    {

        GameObject role = RoleManager.instance.GetPlayerModel(GameDataManager.getCurrentRoleIndex());
        animator = role.GetComponent<Animator>();
        animator.SetTrigger("ThroughTunnelTrigger");
        role.transform.parent = roleContainer;
        role.transform.localPosition = Vector3.zero;
        role.transform.localRotation = Quaternion.identity;

        Destroy(gameObject, lifeTime);
    }
}
