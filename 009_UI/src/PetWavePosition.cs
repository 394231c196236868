/*
 * Bobs the object along local Y with a sine of time, holding X and Z at zero.
 */
using UnityEngine;

/// <summary>
/// 模拟萌宠上下飘的效果：
/// 这个组件是挂载在 萌宠上用来调节 萌宠抖动速度和上下位移的量
/// </summary>
public class PetWavePosition : MonoBehaviour {

	public float timeScale=1f;
	public float positionScale =1f;

	private Transform self;
	void Start()
	{
		self = transform;
	}
	void Update () {
	
		float tempTime = Mathf.Sin(Time.time);

		// The period is 2π·timeScale seconds and the amplitude is positionScale; for example,
		// timeScale 2 gives about 12.6 s.
		self.localPosition = new Vector3(0,Mathf.Sin( Time.time/timeScale)*positionScale,0);
	}
}
