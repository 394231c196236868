/*
 * Hides obj each time this component is enabled, and shows it once the named clip's normalized
 * time passes time, such as 0.5 for halfway.
 */
using UnityEngine;
class AnimationActiveObject : MonoBehaviour
{
	private void OnEnable()
	{
		this.obj.SetActive(false);
		this.isActive = false;
	}

	private void OnDisable()
	{
		this.obj.SetActive(false);
	}

	private void Update()
	{
		if (!this.isActive && base.GetComponent<Animation>()[this.animClip.name].normalizedTime > this.time)
		{
			this.obj.SetActive(true);
			this.isActive = true;
		}
	}

	public GameObject obj;

	public AnimationClip animClip;

	public float time;

	private bool isActive;
}
