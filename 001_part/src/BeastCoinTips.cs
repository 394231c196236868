/*
 * Shows a floating "+N" coin label: it fades in while rising by movePos, holds for StayTime, then
 * fades out while rising by movePos again. Available is false for the whole sequence.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///
/// 金币数量提示
///
/// </summary>
public class BeastCoinTips : MonoBehaviour
{
	public Text NumLabel;
	[HowinInspectorLabel("提示起始位置")]
	public Vector3 FromPos;
	[HowinInspectorLabel("每次上移位置")]
	public Vector3 movePos;
	[HowinInspectorLabel("停留时间")]
	public float StayTime;
	private Color fromColor;
	private Color toColor;
	public void Show(int num)
	{
		// Both flags are reset so that a reused label restarts at the fade-in phase.
		Available = false;
		isDisappear = false;
		NumLabel.text = "+" + num;
		fromColor = new Color(NumLabel.color.r, NumLabel.color.g, NumLabel.color.b, 0);
		toColor = new Color(NumLabel.color.r, NumLabel.color.g, NumLabel.color.b, 1);
		NumLabel.color = fromColor;
		NumLabel.DOColor(toColor, moveTime).SetDelay(0);
		NumLabel.transform.localPosition = FromPos;
		NumLabel.transform.DOLocalMove(FromPos + movePos, moveTime).SetDelay(0).OnStepComplete(OnMoveEnd);
	}

	/// <summary>
	/// Called at the end of each move tween. The first call starts the delayed fade-out leg, and
	/// the second call frees the label.
	/// </summary>
	private void OnMoveEnd()
	{
		if (!isDisappear)
		{
			isDisappear = true;
			NumLabel.DOColor(fromColor, moveTime).SetDelay(StayTime);
			NumLabel.transform.DOLocalMove(FromPos + movePos * 2, moveTime).SetDelay(StayTime).OnStepComplete(OnMoveEnd);
		}
		else
		{
			Available = true;
		}
	}
	[HideInInspector]
	public bool Available = true;
	private bool isDisappear = false;
	private float moveTime = 0.5f;
}
