/*
 * Holds a legacy Animation on the first pose of animClip on enable or when the object becomes
 * visible, then plays the clip once the player comes within activeDistance.
 */
using UnityEngine;
public class AnimationByDistance : MonoBehaviour
{
	private void Awake()
	{
		this.self = base.transform;
		this.isActive = true;
	}

	private void OnEnable()
	{
		this.Reset();
	}

	public void Reset()
	{
		if (this.animClip == null)
		{
			base.enabled = false;
			return;
		}
		base.GetComponent<Animation>()[this.animClip.name].time = 0f;
		base.GetComponent<Animation>().Play(this.animClip.name);
		base.GetComponent<Animation>().Sample();
		base.GetComponent<Animation>().Stop();
		this.isActive = false;
		this.playerTrans = PlayerControl.Instance.transform;
	}

	public void Update()
	{
		// Squared lengths are compared to avoid a square root, so with the default 50 the squared
		// distance must be under 2500.
		if (!this.isActive && (this.self.position - this.playerTrans.position).sqrMagnitude < this.activeDistance * this.activeDistance)
		{
			this.isActive = true;
			base.GetComponent<Animation>().Play(this.animClip.name);
		}
	}

	public void OnBecameVisible()
	{
		this.Reset();
	}

	public float activeDistance = 50f;

	public AnimationClip animClip;

	private bool isActive = false;

	private Transform playerTrans;

	private Transform self;
}
