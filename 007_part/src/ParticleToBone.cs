/*
 * Lets its game object be shown once: the second enable deactivates and destroys it.
 */
using UnityEngine;

public class ParticleToBone : MonoBehaviour {

	public string BoneName = "";

	private int showCount = 0;

	void OnEnable()
	{
		showCount ++;
		if (showCount >= 2)
		{
			transform.gameObject.SetActive(false);
			GameObject.Destroy(transform.gameObject);
		}
	}
}
