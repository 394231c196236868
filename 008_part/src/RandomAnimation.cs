/*
 * Plays clips from anims picked at random using the integer weights in p, and queues a new pick
 * each time the current clip's length has elapsed.
 */
using System;
using UnityEngine;
public class RandomAnimation : MonoBehaviour
{
	private void Start()
	{
		for (int i = 0; i < this.p.Length; i++)
		{
			this.totalP += this.p[i];
		}
		this.curAnim = this.anims[this.GetNextAnimId()];
		base.GetComponent<Animation>().Play(this.curAnim.name);
	}

	private void Update()
	{
		this.upTime += Time.deltaTime;
		if (this.upTime > base.GetComponent<Animation>()[this.curAnim.name].length)
		{
			this.upTime = 0f;
			this.curAnim = this.anims[this.GetNextAnimId()];
			base.GetComponent<Animation>().PlayQueued(this.curAnim.name);
		}
	}

	private int GetNextAnimId()
	{
		// The point falls in the range 0 to 0.99 times totalP. With p {30, 70} and a roll of 45,
		// the point is 45, which is past 30 and under 100, so index 1 is returned.
		float point = UnityEngine.Random.Range(0, 100) * 0.01f * this.totalP;
		float weightSum = 0f;
		for (int i = 0; i < this.p.Length; i++)
		{
			if (point > weightSum && point < weightSum + this.p[i])
			{
				return i;
			}
			weightSum += this.p[i];
		}
		return 0;
	}

	public AnimationClip[] anims;

	public int[] p;

	private float upTime;

	private AnimationClip curAnim;

	private int totalP;
}
