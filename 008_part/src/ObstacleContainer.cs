/*
 * Moves a group of obstacles as one unit, along either a two-point path or a spline, and hands the
 * movement itself to MoveObstacleAttribute or SplineObstacleAttribute according to type. Start
 * initialises the chosen attribute and caches the player's transform. While the container is
 * inactive, each Update checks whether the player's position activates it, then calls UpdateLate,
 * which advances the movement or destroys the object once the path ends. A player entering the
 * trigger collider also activates it, and Init puts it back into the inactive state. Serialized
 * and Deserialize convert to and from ObstacleContainerFieldInfo.
 */
using UnityEngine;


public class ObstacleContainer : MonoBehaviour
{
	public int containerId = 0;
	public bool needDestroyWhenMoveEnd = false;

	public ObstacleContainerType type;

	[HideInInspector]
	public MoveObstacleAttribute moveObstacleAttribute;
	[HideInInspector]
	public SplineObstacleAttribute splineObstacleAttribute;


	Transform playerTrans;
	Transform trans;
	
	/// <summary>
	/// Activation flag: once it is true, the path moves every frame. Because it is declared in this
	/// class, code here reads this field rather than the inherited Behaviour.enabled, so setting it
	/// does not stop Unity from calling Update.
	/// </summary>
	bool enabled = false;

	public Transform Child;
	
	/// <summary>
	/// Scratch values reused across frames: tempDot is the signed projection of the container's
	/// offset onto the player's forward direction, and dis2Player is the squared distance between
	/// them.
	/// </summary>
	private float tempDot;
	private float dis2Player;

	void OnDrawGizmos()
	{
		// Gizmos are drawn only in edit mode, and only when the attribute that matches type
		// exists.
		if (Application.isPlaying) return;

		if (type == ObstacleContainerType.两点移动 && moveObstacleAttribute != null)
		{
			moveObstacleAttribute.DrawGizmos(transform);
		}
		else if (type == ObstacleContainerType.曲线移动 && splineObstacleAttribute != null)
		{
			splineObstacleAttribute.DrawGizmos(transform);
		}
	}
	
	void Start()
	{
		switch (type)
		{
			// Two-point mode passes the container's own transform for both arguments. Spline mode
			// first makes sure a Child exists and passes it as the second argument.
			case ObstacleContainerType.两点移动:
				moveObstacleAttribute.Init(transform, transform);
				break;
			case ObstacleContainerType.曲线移动:
				AddChildInSplineMode();
				splineObstacleAttribute.Init(transform, Child);
				break;
		}

		// PlayerControl.Instance must already exist when Start runs, and Update depends on
		// playerTrans and trans being set here.
		playerTrans = PlayerControl.Instance.trans;
		trans = transform;
	}

	public void AddChildInSplineMode()
	{
		// Child is created only once, so a Child assigned in the Inspector or by an earlier call
		// is kept. A new child starts at the parent's origin with identity rotation and unit
		// scale.
		if (Child == null)
		{
			Child = new GameObject("Spline_Child").transform;
			Child.parent = transform;
			Child.localPosition = Vector3.zero;
			Child.localRotation = Quaternion.identity;
			Child.localScale = Vector3.one;

			Child.gameObject.SetActive(true);
		}
		
	}
	
	public void Init()
	{
		// Returns the container to its waiting state. The collider is re-enabled so OnTriggerEnter
		// can fire again. Any type other than 两点移动 resets splineObstacleAttribute.
		enabled = false;
		Collider col = GetComponent<Collider>();
		if (col != null) col.enabled = true;
		if (type == ObstacleContainerType.两点移动)
		{
			moveObstacleAttribute.Reset();
		}
		else
		{
			splineObstacleAttribute.Reset();
		}
	}

	void Update()
	{
		// Activation checks run only while the game is running and the container is still
		// inactive; after activation, only UpdateLate does any work.
		if (Master.IsGameRun && !enabled)
		{
			switch(type)
			{
				case ObstacleContainerType.两点移动:
				{
					// Only the 主角距离 activation type is checked here, so a container with any other
					// type is activated by OnTriggerEnter instead.
					if (moveObstacleAttribute.activeType == ActiveType.主角距离)
					{
						//逆行
						if (GroundManager.Instance.isReverse)
						{
							// The reverse flag and the sign of ActiveDistance choose one of four
							// tests, where tempDot > 0 means the container lies ahead along the
							// player's forward. Reverse with a positive distance: ahead and
							// farther than it. Reverse with zero or a negative distance: behind
							// and within its magnitude, so exactly 0 never activates. Normal with
							// a positive distance: within it in any direction, e.g. 20 activates
							// once the squared distance drops below 400. Normal with zero or a
							// negative distance: behind and farther than its magnitude.
							if (moveObstacleAttribute.ActiveDistance > 0)
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot > 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									// Squared distances are compared, so no square root is needed.
									// Squaring also makes a negative ActiveDistance act as its
									// magnitude: -10 compares against 100.
									if (dis2Player > moveObstacleAttribute.ActiveDistance*moveObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										// Reset runs on the frame of activation, so the movement
										// starts from its initial state in the UpdateLate call
										// that follows.
										moveObstacleAttribute.Reset();
									}
								}
							}
							else
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot < 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									if (dis2Player < moveObstacleAttribute.ActiveDistance*moveObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										moveObstacleAttribute.Reset();
									}
								}
							}
						}
						else
						{
							if (moveObstacleAttribute.ActiveDistance > 0)
							{
								dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

								if (dis2Player < moveObstacleAttribute.ActiveDistance*moveObstacleAttribute.ActiveDistance)
								{
									enabled = true;
									moveObstacleAttribute.Reset();
								}
							}
							else
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot < 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									if (dis2Player > moveObstacleAttribute.ActiveDistance*moveObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										moveObstacleAttribute.Reset();
									}
								}
							}
						}
					}
					break;
				}
				case ObstacleContainerType.曲线移动:
				{
					// Same four-way test as the two-point case, applied to
					// splineObstacleAttribute.
					if (splineObstacleAttribute.activeType == ActiveType.主角距离)
					{
						//逆行
						if (GroundManager.Instance.isReverse)
						{
							if (splineObstacleAttribute.ActiveDistance > 0)
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot > 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									if (dis2Player > splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										splineObstacleAttribute.Reset();
									}
								}
							}
							else
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot < 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									if (dis2Player < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										splineObstacleAttribute.Reset();
									}
								}
							}
						}
						else
						{
							if (splineObstacleAttribute.ActiveDistance > 0)
							{
								dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

								if (dis2Player < splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
								{
									enabled = true;
									splineObstacleAttribute.Reset();
								}
							}
							else
							{
								tempDot = Vector3.Dot(trans.position - playerTrans.position, playerTrans.forward);

								if (tempDot < 0.0f)
								{
									dis2Player = (playerTrans.position - trans.position).sqrMagnitude;

									if (dis2Player > splineObstacleAttribute.ActiveDistance * splineObstacleAttribute.ActiveDistance)
									{
										enabled = true;
										splineObstacleAttribute.Reset();
									}
								}
							}
						}
					}
					break;
				}
			}
		}
		
		// Called from Update rather than LateUpdate, so a container activated this frame starts
		// moving on the same frame.
		UpdateLate();
	}

	void UpdateLate()
	{
		if (Master.IsGameRun && enabled)
		{
			switch(type)
			{
				case ObstacleContainerType.两点移动:
				{
					// When the path has ended and needDestroyWhenMoveEnd is set, the whole
					// container GameObject is destroyed, together with its children. Otherwise
					// UpdateMove keeps being called, even after the end.
					if (moveObstacleAttribute.isMoveEnd && needDestroyWhenMoveEnd)
					{
						Destroy(gameObject);
					}
					else
					{
						moveObstacleAttribute.UpdateMove();
					}
					break;
				}
				case ObstacleContainerType.曲线移动:
				{
					if (splineObstacleAttribute.isMoveEnd && needDestroyWhenMoveEnd)
					{
						Destroy(gameObject);
					}
					else
					{
						splineObstacleAttribute.UpdateMove();
					}
					break;
				}
			}
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			// The collider is switched off so this trigger fires only once until Init turns it
			// back on. Activation here ignores activeType and ActiveDistance.
			GetComponent<Collider>().enabled = false;
			enabled = true;
			switch(type)
			{
				case ObstacleContainerType.两点移动:
				{
					moveObstacleAttribute.Reset();
					break;
				}
				case ObstacleContainerType.曲线移动:
				{
					splineObstacleAttribute.Reset();
					break;
				}
			}
		}
	}
	
	public ObstacleContainerFieldInfo Serialized()
	{
		return ObstacleContainerFieldInfo.CreateObstacleContainerInfo(this);
	}

	public void Deserialize(ObstacleContainerFieldInfo obsInfo)
	{
		// Restores what Serialized stored. A BoxCollider must be present, and the attribute for
		// the stored type must already be non-null, because both are used directly. type is
		// assigned before the switch, so the branch follows the stored value.
		transform.localPosition = obsInfo.localPosition;
		transform.localRotation = obsInfo.localRotation;
		transform.localScale = obsInfo.localScale;

		transform.GetComponent<BoxCollider>().center = obsInfo.center;
		transform.GetComponent<BoxCollider>().size = obsInfo.size;

		type = obsInfo.type;
		needDestroyWhenMoveEnd = obsInfo.needDestroyWhenMoveEnd;
		
		switch (type)
		{
			case ObstacleContainerType.曲线移动:
				splineObstacleAttribute.Deserialize(obsInfo, transform);
				break;
			case ObstacleContainerType.两点移动:
				moveObstacleAttribute.Deserialize(obsInfo);
				break;
		}
		
	}
}
