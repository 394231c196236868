/*
 * Each frame Move takes the forward direction from the track info under the character, steps along
 * it, eases sideways toward the lane centre and sets the height from the track plus the jump arc.
 * HandleSwipe only sets state (lane, jump velocity, roll time) that Move and UpdateJump play out.
 * trackInfo and rightDirect are kept from the last Move, and ResetTrackId measures lanes against
 * them.
 */
using UnityEngine;

/// <summary>
/// 跑道跑动状态: the character runs along the ground's track nodes, keeps to one of the three
/// lanes (trackId -1..1, roadWidth apart), shifts lanes on left/right swipes, jumps on up and
/// rolls on down.
/// </summary>
public class Running : CharacterState
{
	Character character;
	TrackInfo trackInfo;
	Vector3 rightDirect = Vector3.right;

	//跳跃
	float verticalVelocity;
	/// <summary>
	/// Height above the track surface; it is zero whenever the character is not jumping.
	/// </summary>
	float jumpHeight;

	//撞击加速
	float hitAccTime;
	float hitAccSpeed;

	public override void Init()
	{
		base.Init();
		// Move, HandleSwipe and ResetTrackId call Init themselves when character is still null.
		character = GetComponent<Character>();
		verticalVelocity = 0f;
		jumpHeight = 0f;
		hitAccTime = 0f;
	}

	public override void Move()
	{
		if (character == null)
			Init();
		float dt = Time.deltaTime;

		// 前进方向由脚下地块的轨道节点决定; 离开地块时保持上一帧的方向
		TrackInfo info = character.GetMoveDirection(trans.position);
		if (info != null)
		{
			trackInfo = info;
			Vector3 dir = new Vector3(info.direct.x, 0f, info.direct.z);
			// Y is dropped so the facing stays level; a near-zero direction keeps the previous
			// frame's moveDirect.
			if (dir.sqrMagnitude > 0.0001f)
				moveDirect = dir.normalized;
		}
		// The level right-hand side of the forward direction: forward (0,0,1) gives right (1,0,0).
		rightDirect = Vector3.Cross(Vector3.up, moveDirect);

		float curSpeed = speed;
		if (hitAccTime > 0f)
		{
			hitAccTime -= dt;
			// Max means the boost can raise the speed but never lower it.
			curSpeed = Mathf.Max(curSpeed, hitAccSpeed);
		}
		// 反向的角色 (Character.isReverse, 如面朝玩家的格尔扎) 逆着轨道方向前进
		Vector3 pos = trans.position + (character.isReverse ? -moveDirect : moveDirect) * curSpeed * speedMultiplier * dt;

		// 横向: 移向所在车道的中线, changeTrackTime 内移过一条车道
		if (trackInfo != null)
		{
			// The sideways offset is measured from the track start along rightDirect, and the lane
			// centre is trackId * roadWidth. With roadWidth 2, changeTrackTime 0.2 and dt 0.02,
			// step is 0.2, so a lane change takes 10 frames; MoveTowards never overshoots the
			// centre.
			float lateral = Vector3.Dot(pos - trackInfo.start, rightDirect);
			float target = character.trackId * characterCtrl.roadWidth;
			// The 0.01 floor keeps a zero changeTrackTime from dividing by zero.
			float step = characterCtrl.roadWidth / Mathf.Max(character.changeTrackTime, 0.01f) * dt;
			pos += rightDirect * (Mathf.MoveTowards(lateral, target, step) - lateral);

			// 高度: 跟随轨道, 加上跳跃高度
			float groundY = Mathf.Lerp(trackInfo.start.y, trackInfo.end.y, trackInfo.percent);
			UpdateJump(dt);
			// Y is overwritten, so the jump rides on the track height interpolated by percent.
			pos.y = groundY + jumpHeight;
		}
		else
		{
			// Without track info the jump still advances, but pos keeps its current height.
			UpdateJump(dt);
		}

		if (character.isRoll)
		{
			character.rollTime -= dt;
			if (character.rollTime <= 0f)
				character.isRoll = false;
		}

		trans.position = pos;
		// 后退 (防守时 RunBack, 道路未反向): 退着走, 仍面朝道路前方 (追来的格尔扎)
		bool retreat = character.isRunBack && !GroundManager.Instance.isReverse;
		// Only the facing flips when retreating; the position still moves along moveDirect.
		trans.rotation = Quaternion.LookRotation(retreat ? -moveDirect : moveDirect);
	}

	void UpdateJump(float dt)
	{
		if (!character.isJump)
			return;
		// Simple per-frame integration: verticalSpeed 10 and gravity 40 give a peak of about 1.25
		// and landing after about 0.5 s.
		verticalVelocity -= characterCtrl.gravity * dt;
		jumpHeight += verticalVelocity * dt;
		// Landing clamps to the surface, clears isJump and tells the controller through OnGround.
		if (jumpHeight <= 0f)
		{
			jumpHeight = 0f;
			verticalVelocity = 0f;
			character.isJump = false;
			characterCtrl.OnGround();
		}
	}

	public override Vector3 GetMoveDirect()
	{
		return moveDirect;
	}

	public override void HandleSwipe(SwipeDir dir)
	{
		if (character == null)
			Init();
		switch (dir)
		{
			case SwipeDir.Left:
			case SwipeDir.Right:
				{
					int step = dir == SwipeDir.Left ? -1 : 1;
					// 拐弯处的滑动用于转向, 其余时候换道
					character.SetTurnInput(dir == SwipeDir.Left ? TurnDir.LEFT : TurnDir.RIGHT);
					if (!character.isCanShift)
						break;
					int preTrack = character.trackId;
					character.ChangeTrack(step);
					// The turn animation plays only if ChangeTrack really moved the lane, not at
					// an edge lane.
					if (character.trackId != preTrack)
					{
						if (step < 0)
						{
							characterCtrl.OnTurnLeft(false);
						}
						else
						{
							characterCtrl.OnTurnRight(false);
						}
					}
				}
				break;
			case SwipeDir.Up:
				// A second up swipe in the air is ignored; a jump cancels any roll.
				if (!character.isJump)
				{
					character.isJump = true;
					character.isRoll = false;
					verticalVelocity = characterCtrl.verticalSpeed;
					characterCtrl.OnJump();
				}
				break;
			case SwipeDir.Down:
				// 空中下滑: 立即落地再滚
				if (character.isJump)
				{
					// A down swipe in the air sends the character down fast, and the roll starts
					// at once.
					verticalVelocity = -characterCtrl.verticalSpeed;
				}
				character.isRoll = true;
				character.rollTime = character.MaxRollTime;
				characterCtrl.OnRoll();
				break;
		}
	}

	/// <summary>
	/// 撞击加速: accTime 秒内速度不低于 maxSpeed
	/// </summary>
	public void StartHitAcc(float accTime, float maxSpeed)
	{
		// A new call restarts the timer and replaces any earlier boost speed.
		hitAccTime = accTime;
		hitAccSpeed = maxSpeed;
	}

	/// <summary>
	/// 按当前位置重新计算所在车道
	/// </summary>
	public void ResetTrackId()
	{
		if (character == null)
			Init();
		ResetTrackId(trans.position);
	}

	/// <summary>
	/// 按给定位置 (如带着主角移动的障碍物的位置) 重新计算所在车道
	/// </summary>
	public void ResetTrackId(Vector3 position)
	{
		if (character == null)
			Init();
		if (trackInfo == null)
		{
			// Without track info the lane falls back to the middle.
			character.trackId = 0;
			return;
		}
		float lateral = Vector3.Dot(position - trackInfo.start, rightDirect);
		// The offset is divided by half a road width, truncated toward zero and clamped. With
		// roadWidth 2, offset 0.9 gives lane 0, 1.5 gives 1, and -2.5 gives -2, which is clamped
		// to -1.
		character.trackId = Mathf.Clamp((int)(lateral / (characterCtrl.roadWidth * 0.5f)), -1, 1);
	}
}
