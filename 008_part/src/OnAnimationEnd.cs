/*
 * Spawns a particle prefab once per enable, when the animation state for animClip has a
 * normalizedTime above createTime (0.6 means 60% through the clip), and parents it to particleTr
 * if isFollow is set.
 */
using UnityEngine;

public class OnAnimationEnd : MonoBehaviour
{
	public float createTime = 0.6f;
	public AnimationClip animClip;

	public GameObject particle;

	Animation anim;

	public Transform particleTr;
	public bool isFollow = false;

	[HideInInspector]
	public bool isCreate = false;

	void OnEnable()
	{
		anim = GetComponent<Animation>();

		isCreate = false;

		// With no prefab there is nothing to spawn, so the spawn counts as already done.
		if (particle == null)
			isCreate = true;
	}

	void Update()
	{
		if (!isCreate && anim[animClip.name].normalizedTime > createTime)
		{
			isCreate = true;
			GameObject temp = Instantiate(particle, particleTr.position, particleTr.rotation) as GameObject;
			if (isFollow)
			{
				temp.transform.parent = particleTr;
			}
		}
	}
}
