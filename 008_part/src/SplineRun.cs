/*
 * Move runs each frame. It finds the current ground's Spline when needed, advances curDistance by
 * speed, and moves to the next ground once past the end. It then places the character at the
 * spline point, offset sideways by its lane. HandleSwipe only changes the lane through Character;
 * Move eases the offset toward it. A null spline means it must be looked up again.
 */
using UnityEngine;

/// <summary>
/// 沿样条线跑动状态: the character follows the Spline of the ground it stands on, curDistance
/// metres along it, keeping its lane offset; at the spline's end it goes on to the next ground.
/// </summary>
public class SplineRun : CharacterState
{
	public float curDistance;
	public float rotSpeed = 10f;

	Spline spline;
	Ground curGround;
	Character character;
	/// <summary>
	/// This is the current sideways offset, eased toward trackId·roadWidth.
	/// </summary>
	float lateral;

	public override void Init()
	{
		base.Init();
		character = GetComponent<Character>();
		curDistance = 0f;
		spline = null;
	}

	/// <summary>
	/// 在样条线上前后挪动一段距离
	/// </summary>
	public void AddCurDistance(float distance)
	{
		curDistance += distance;
	}

	bool FindSpline()
	{
		if (spline != null)
			return true;
		// GroundManager is asked only when there is no ground yet; later grounds come from the
		// nextGround chain.
		if (curGround == null && GroundManager.Instance != null)
			curGround = GroundManager.Instance.curGround;
		if (curGround == null)
			return false;
		spline = curGround.GetComponent<Spline>();
		if (spline == null)
			return false;
		// The spline is built again each time a ground's Spline is picked up.
		spline.Init();
		return true;
	}

	public override void Move()
	{
		if (character == null)
			Init();
		if (!FindSpline())
			return;

		curDistance += Time.deltaTime * speed * speedMultiplier;
		// Leftover distance carries over. For example, with length 30 and curDistance 31.5, the
		// run starts 1.5 into the next ground. Without a next ground, curDistance keeps growing.
		if (curDistance >= spline.lengthTotal && curGround.nextGround != null)
		{
			curDistance -= spline.lengthTotal;
			curGround = curGround.nextGround;
			spline = null;
			if (!FindSpline())
				return;
		}

		SplineTrackInfo info = spline.GetPointAtDistance(curDistance);
		moveDirect = spline.GetForward(curDistance, spline.lengthTotal);
		Quaternion rot = spline.GetQuaternionAtDistance(curDistance);

		// 车道偏移
		float target = character.trackId * characterCtrl.roadWidth;
		// The offset changes by one roadWidth per changeTrackTime seconds. For example, width 2
		// and time 0.2 give 10 units a second; the 0.01 floor guards a zero time.
		lateral = Mathf.MoveTowards(lateral, target, characterCtrl.roadWidth / Mathf.Max(character.changeTrackTime, 0.01f) * Time.deltaTime);
		trans.position = info.position + rot * Vector3.right * lateral;
		if (characterCtrl.NeedSplineRunRot)
			trans.rotation = Quaternion.Lerp(trans.rotation, rot, rotSpeed * Time.deltaTime);
		else
			trans.rotation = rot;
	}

	public override void HandleSwipe(SwipeDir dir)
	{
		if (character == null)
			Init();
		if (dir == SwipeDir.Left && character.isCanShift)
			character.ChangeTrack(-1);
		else if (dir == SwipeDir.Right && character.isCanShift)
			character.ChangeTrack(1);
	}
}
