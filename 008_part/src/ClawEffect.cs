/*
 * Places a pooled claw effect at a screen point, facing along the camera and turned by a given
 * angle. Its particle start sizes follow another transform's scale, and it returns itself to the
 * pool after hideTime seconds.
 */
using UnityEngine;

public class ClawEffect : MonoBehaviour {

	Vector3 screenPos;
	bool isInited = false;
	Transform self;
	float angle;

	public Transform child;

	public float hideTime = 2;
	float timer = 0;
	ParticleSystem[] pSList;
	float[] psStartSizeList;

	public float oriScaleValue;
	Vector3 oriScale;
	public Transform FollowScale;

	Vector3 lastScale;

	
	
	void Awake()
	{
		// Start sizes are read once here, so every FixScale call scales from these values rather
		// than from the previous call's result.
		oriScale = new Vector3 (oriScaleValue, oriScaleValue, oriScaleValue);
		pSList = GetComponentsInChildren<ParticleSystem> ();
		psStartSizeList = new float[pSList.Length];
		for(int i = 0; i < pSList.Length; i++)
		{
			psStartSizeList[i] = pSList[i].startSize;
		}
	}

	public void Init(Vector3 sPos,float ang)
	{
		// The rate is FollowScale's world x scale over oriScaleValue; for example, 2 over 1
		// doubles every start size.
		FixScale ( FollowScale.lossyScale.x / oriScale.x );
		screenPos = sPos;
		self = transform;
		angle = ang;
		// ScreenToWorldPoint takes screenPos.z as the distance in front of the camera.
		self.position = CameraFollow.Instance.cam.ScreenToWorldPoint (screenPos);
		
		self.forward = CameraFollow.Instance.cam.transform.forward;
		self.right = CameraFollow.Instance.cam.transform.right;
		child.localEulerAngles = new Vector3(0,0,-angle);
		
		gameObject.SetActive(true);
		isInited = true;
		timer = 0;
	}

	public void LateUpdate()
	{
		if(!isInited)
			return;
		
		timer += Time.deltaTime;
		if(timer > hideTime)
		{
			gameObject.SetActive(false);
			isInited = false;
			child.localEulerAngles = Vector3.zero;
			SpawnManager.Instance.AddObjectToPool(gameObject);
		}
		
		
	}

	void FixScale(float rate)
	{
		for(int i = 0; i < pSList.Length; i++)
		{
			pSList[i].startSize = psStartSizeList[i] * rate;
		}
	}
}
