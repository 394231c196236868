/*
 * Shows a click-effect object when the mouse is pressed and hides it after a delay. A BoxCollider
 * sized to the UI rect lets the mouse events reach this object.
 */
using UnityEngine;

public class ButtonClickEffect : MonoBehaviour {
	/// <summary>
	/// 隐藏点击效果的延时
	/// </summary>
	public float delyTime = 1f;
	/// <summary>
	/// 点击效果父物体
	/// </summary>
	public GameObject clickPar;

	void OnEnable ()
	{

		BoxCollider coll =  gameObject.AddComponent<BoxCollider>();
		RectTransform rect = gameObject.GetComponent<RectTransform>();

		coll.size = new Vector3(rect.sizeDelta.x,rect.sizeDelta.y, 1);
		clickPar.SetActive(false);

	}
	void OnMouseDown ()
	{
		// Cancelling the pending hide first means each new press restarts the full delay.
		CancelInvoke("HidePar");
		clickPar.SetActive (true);		
		Invoke("HidePar",delyTime);
	}
	void HidePar ()
	{
		clickPar.SetActive (false);	
	}
	void OnMouseUp ()
	{
	}
	
}
