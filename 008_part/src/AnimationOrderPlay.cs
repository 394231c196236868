/*
 * Plays animClips in array order on anim. Each time the component is enabled it starts over from
 * the first clip, and it disables itself after the last clip ends.
 */
using UnityEngine;
public class AnimationOrderPlay : MonoBehaviour
{
	public void OnEnable()
	{
		this.curAnimID = 0;
		this.curAnimName = this.animClips[this.curAnimID].name;
		this.anim.Play(this.curAnimName);
	}

	public void Update()
	{
		DortanorLog.Log(base.GetComponent<Animation>()[this.curAnimName].time + "/" + base.GetComponent<Animation>()[this.curAnimName].length);
		// Playback advances when the current state's time, read from this GameObject's Animation,
		// reaches its length.
		if (base.GetComponent<Animation>()[this.curAnimName].time >= base.GetComponent<Animation>()[this.curAnimName].length)
		{
			this.curAnimID++;
			if (this.curAnimID < this.animClips.Length)
			{
				this.curAnimName = this.animClips[this.curAnimID].name;
				this.anim.Stop();
				this.anim.Play(this.curAnimName);
			}
			else
			{
				base.enabled = false;
			}
		}
	}

	public AnimationClip[] animClips;

	public Animation anim;

	public string curAnimName;

	public int curAnimID;
}
