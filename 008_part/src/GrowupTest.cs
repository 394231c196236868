/*
 * Sends one CharacterGrowUpEvent carrying duration when a Player-tagged collider enters. It
 * re-arms each time the object is enabled.
 */
using UnityEngine;

public class GrowupTest : MonoBehaviour
{
	[HideInInspector]
	public bool isTriggered = false;

	void OnEnable()
	{
		isTriggered = false;
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			if (!isTriggered)
			{
				isTriggered = true;
				GameEventDispatcher.dispatcherEvent(this, new CharacterGrowUpEvent(duration));
			}
		}
	}

	public float duration = 3.0f;
}
