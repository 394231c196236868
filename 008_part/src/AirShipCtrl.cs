/*
 * Hides every fire point when enabled, then, once the start animation ends, hides each weapon's
 * renderer and shows its matching fire point.
 */
using UnityEngine;

//飞艇武器系统
class AirShipCtrl : MonoBehaviour {

	public Transform[] firePoints;
	public Transform[] weapons;
	public float aniSpeed = 2;

	public void OnEnable()
	{
		for (int i = 0; i < weapons.Length; i++) 
		{
			firePoints[i].gameObject.SetActive(false);
		}
	}

	public void OnStartAnimOver()
	{
		for (int i = 0; i < weapons.Length; i++) 
		{
			weapons[i].GetComponent<Renderer>().enabled = false;
			firePoints[i].gameObject.SetActive(true);
		}
	}
}
