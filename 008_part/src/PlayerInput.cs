using UnityEngine;

/// <summary>
/// 玩家输入: the swipes GameRunUI reads (through RowingUIGameInterface.HandleSwipe) come here
/// and go on to the player's movement state. Level triggers can swap left and right or turn
/// off the up/down swipes for a stretch.
/// </summary>
public class PlayerInput : MonoBehaviour
{
	//左右反向
	bool reverseHorizon = false;
	//允许上下滑动 (跳跃, 下滑)
	bool verticleMove = true;

	public void HandleSwipe(SwipeDir dir)
	{
		if (!Master.IsGameRun)
			return;
		// 新手引导: while its prompt is up only the prompted swipe goes through (and ends the prompt)
		TutorialManager tutorial = TutorialManager.Instance;
		if (tutorial != null && tutorial.IsTutorial && tutorial.isEnableInput)
		{
			tutorial.HandelInput(ref dir);
			if (dir == SwipeDir.None)
				return;
		}
		if (!verticleMove && (dir == SwipeDir.Up || dir == SwipeDir.Down))
			return;
		if (reverseHorizon)
		{
			if (dir == SwipeDir.Left)
				dir = SwipeDir.Right;
			else if (dir == SwipeDir.Right)
				dir = SwipeDir.Left;
		}
		PlayerControl.Instance.HandleSwipe(dir);
	}

	/// <summary>
	/// 左右操作反向 (再次调用恢复)
	/// </summary>
	public void ReserveHorizon()
	{
		reverseHorizon = !reverseHorizon;
	}

	public void SetVerticleMove(bool enable)
	{
		verticleMove = enable;
	}
}
