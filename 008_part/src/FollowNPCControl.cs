/*
 * Keeps a following character at a distance from the player that is the sum of a time-driven curve
 * value and an extra offset, which eases toward a target offset. Two events set that target. The
 * player's acceleration event replaces it with accDistance or 0, and distance events add to it.
 * Init has to run to register both listeners, and OnDestroy removes them. Any collision with a
 * Player-tagged object sends a hurt event.
 */
using UnityEngine;

public class FollowNPCControl : CommonMoveCtrl
{
	public float distanceChangeSpeed = 0.5f;
	public float accDistance;

	private float curDistance = 0;
	/// <summary>
	/// Offset that curDistance eases toward; only the two event handlers change it.
	/// </summary>
	private float targetDistance = 0;

	/// <summary>
	/// 初始化。
	/// </summary>
	public override void Init()
	{
		base.Init();

		//监听减少自身与PlayerCtrl距离的事件
		GameEventDispatcher.addListener("DECREASE_NPC_DISTANCE_EVT", OnDecreaseNPCDistanceEvent);
		GameEventDispatcher.addListener("CHARACTER_ACC_EVT", OnCharacterAcc);
	}

	//加速机制的距离增加
	private void OnCharacterAcc(object obj, GameEvent evt)
	{
		if ((evt as CharacterAccEvent).characterCtrl.IsPlayer)
		{
			if ((evt as CharacterAccEvent).isAcc)
			{
				// Only events whose character is the player count; ending acceleration sets the
				// target back to 0 and so also drops any amount added by distance events.
				targetDistance = accDistance;
			}
			else
			{
				targetDistance = 0;
			}
		}
	}

	//npc距离修改事件，通过道具等带来的NPC与player的距离修改
	private void OnDecreaseNPCDistanceEvent(object obj, GameEvent evt)
	{
		DecreaseNPCDistanceEvent distaceEvent = evt as DecreaseNPCDistanceEvent;
		if (distaceEvent != null)
		{
			// The value is added as given, so its sign decides whether the gap grows or shrinks.
			targetDistance += distaceEvent.descreaseDis;
		}
	}

	/// <summary>
	/// 固定帧调用函数
	/// </summary>
	public override void OnUpdate()
	{
		if (Master.IsGameRun)
		{
			//角色开始跑动
			if (adjustSpeed > 0)
			{
				disTime += Time.deltaTime;
				normalDistance = distanceCurve.Evaluate(disTime);
				// Exponential easing, for example deltaTime 0.02 and distanceChangeSpeed 0.5 close
				// 1% of the remaining gap this frame.
				curDistance = Mathf.Lerp(curDistance, targetDistance, Time.deltaTime * distanceChangeSpeed);

				//设置NPC距离
				UpdateMove(normalDistance + curDistance, 1f);
			}
		}
	}

	/// <summary>
	/// 移除所有的监听。
	/// </summary>
	public void OnDestroy()
	{
		GameEventDispatcher.removeListener("DECREASE_NPC_DISTANCE_EVT", OnDecreaseNPCDistanceEvent);
		GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", OnCharacterAcc);
	}

    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.collider.gameObject.tag == "Player")
        {
            // Fires on every controller hit with a Player-tagged collider, so sustained contact
            // can send it on many frames.
            GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(10, true));
        }

    }
}
