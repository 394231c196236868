/*
 * Each time the object is enabled, waits waitTime seconds, shows the card particle, waits again
 * and hides it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PushItemUI : MonoBehaviour
{
	public GameObject cardParticle;
	public float waitTime = 2f;

	private void OnEnable()
	{
		StartCoroutine("ShowParticle");
	}

	/// <summary>
	/// 显示动画特效
	/// </summary>
	IEnumerator ShowParticle()
	{
		yield return new WaitForSeconds(waitTime);
		cardParticle.SetActive(true);
		yield return new WaitForSeconds(waitTime);
		cardParticle.SetActive(false);
	}

}
