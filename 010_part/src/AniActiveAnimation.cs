/*
 * Hides the target object when enabled with auto-play on, then shows it after delyTime seconds, so
 * it pops in on every enable.
 */
using UnityEngine;

public class AniActiveAnimation : MonoBehaviour {

	/// <summary>
	/// 显示或隐藏对象
	/// </summary>
	public GameObject aniObj;
	/// <summary>
	/// 延时多少后显示
	/// </summary>
	public float delyTime = 0f;

	/// <summary>
	/// 是否自动播放
	/// </summary>
	public bool  isAutoPlay = true;

	private float timer = 0f;

	private bool isAniPlay = false ;

	void OnEnable ()
	{
		if (isAutoPlay)
		{
			aniObj.SetActive(false);
			isAniPlay = false;
		}
		// Show is scheduled even with auto-play off.
		Invoke("Show",delyTime);
	}
	void  Show()
	{

		aniObj.SetActive(true);

	}
	
}
