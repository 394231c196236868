/// <summary>
/// Slider动画 
/// 适用于双Slider重叠情况下
/// 要求下层Silder处于满刻度
/// Player调用SetValue进行动画播放
/// </summary>

using UnityEngine;
using UnityEngine.UI;

public class SliderAniItem : MonoBehaviour {

	public Slider nowSlider;
	public Slider nextSlider;

	private float nowTarget =0f;
	private float nextTarget = 0f;
	private bool hasNowPlay = false;
	public int aniSpeed =3;

	/// <summary>
	/// Animates in two phases: nowSlider eases toward nowTarget until it is within 0.01, then
	/// nextSlider eases toward nextTarget.
	/// </summary>
	void Update () {

		if (!hasNowPlay) {

			//当前进度条播放
			if (Mathf.Abs (nowTarget - nowSlider.value) > 0.01f) {
				// A Lerp by deltaTime × aniSpeed closes a share of the remaining gap each frame.
				// At 60 fps with aniSpeed 3 that share is 5%, so the motion slows near the target.
				nowSlider.value = Mathf.Lerp (nowSlider.value, nowTarget, Time.deltaTime*aniSpeed);
			} else {
				
				hasNowPlay = true;
			}
		} else {

			//下一个进度条播放
			if (Mathf.Abs (nextTarget - nextSlider.value) > 0.01f) {
				
				nextSlider.value = Mathf.Lerp (nextSlider.value, nextTarget, Time.deltaTime*aniSpeed);
			}
		}

	}

    /// <summary>
    /// 设置进度条的初始化值以及动画播放情况
    /// </summary>
	public void SetValue(float now,float next,bool isAni)
	{

		if (isAni) {
			nowTarget = now;
			nextTarget = next;
			hasNowPlay = false;
		} else {
						
			// Without animation, both sliders jump to their values and the targets match them, so
			// Update moves neither slider.
			nowTarget = nowSlider.value = now;
			nextTarget = nextSlider.value = next;
		}

	}
}
