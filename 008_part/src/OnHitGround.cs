/*
 * When a collider on the Ground layer enters the trigger, casts straight down from this object and
 * spawns the particle prefab at the first Ground hit.
 */
using UnityEngine;

public class OnHitGround : MonoBehaviour
{
	public GameObject particle;

	public void OnTriggerEnter(Collider col)
	{
		HowinLog.Log(col.gameObject.name);
		if (col.gameObject.layer == LayerMask.NameToLayer("Ground"))
		{
			RaycastHit hit ;
			if (Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Ground")))
			{
				Instantiate(particle, hit.point, Quaternion.identity);
			}
		}
	}
}
