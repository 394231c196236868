/*
 * Sweeps a mask image horizontally across a texture image in a loop to make a shine effect. The
 * texture stays pinned to the root object's position while the mask moves.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlashUI : MonoBehaviour {

	public GameObject objRoot;
	public Image imageMask;
	public Image imageTexture;
	public float onceTime = 1f;

	private RectTransform m_rectTransform;
	private float peraddx = 0f;
	private float posx = 0f;
	void OnEnable(){
		m_rectTransform = imageTexture.GetComponent<RectTransform>();

		imageTexture.transform.localRotation = new Quaternion(imageMask.transform.localRotation.x,imageMask.transform.localRotation.y,-imageMask.transform.localRotation.z,imageMask.transform.localRotation.w);

		imageTexture.transform.position = objRoot.transform.position;
		imageMask.transform.position = objRoot.transform.position;
		imageMask.transform.setLocalX (-m_rectTransform.sizeDelta.x * 1.2f);

		// The sweep covers 2.4 widths, from -1.2 to +1.2, in onceTime seconds; a 100-wide texture
		// with onceTime 1 moves 240 units per second.
		peraddx = m_rectTransform.sizeDelta.x * 2.4f / onceTime;

		initPosition ();
	}

	// Update is called once per frame
	void Update () {

		posx += peraddx * Time.deltaTime;
		imageMask.transform.setLocalX (posx);
		// Re-pinning the texture to the root every frame keeps it in place while the mask moves.
		imageTexture.transform.position = objRoot.transform.position;

		// Passing +1.2 widths wraps the mask back to -1.2 widths, restarting the sweep.
		if (posx > m_rectTransform.sizeDelta.x * 1.2f) {
			initPosition ();
		}
	
	}

	public void initPosition(){
		// Guarded because this public method may run before OnEnable has fetched the
		// RectTransform.
		if (m_rectTransform != null)
			posx = -m_rectTransform.sizeDelta.x * 1.2f;
	}
}
