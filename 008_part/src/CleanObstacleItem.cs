/*
 * A skill projectile that either flies straight or follows a ground track, and applies skill hits
 * to obstacles and monsters it touches until its lifetime runs out. Init chooses the mode. It
 * flies straight along the player model's facing when a downward raycast finds no usable track, or
 * when the model and the player root face more than 35 degrees apart. Otherwise it is placed along
 * the track, and Update steps it forward each frame and turns it toward its motion. With camera
 * follow on, Init saves the player's speed, sets it to zero and makes the character invincible;
 * cameraStopTime or the lifetime end puts these back. Init must be called before Update runs,
 * because it assigns tr.
 */
using System;
using UnityEngine;
public class CleanObstacleItem : MovementBehaviour
{
	private Transform tr;
	/// <summary>
	/// Direction of straight flight; in track mode it is recomputed each frame from the change in
	/// position.
	/// </summary>
	private Vector3 moveDir;
	private float time;
	private EnemyTrackInfo enemyTrackInfo;
	/// <summary>
	/// Position in the previous track-mode frame, used to work out the facing.
	/// </summary>
	private Vector3 preTrackPosition;
	private Quaternion targetRot;
	public float speed = 20f;
	/// <summary>
	/// Seconds the item lives before it destroys itself; Init overwrites it with its duration
	/// argument.
	/// </summary>
	private float lifeTime = 1f;
	[HowinInspectorLabel("离地高度")]
	public float trackHeight = 1f;
	[HowinInspectorLabel("起始距离")]
	public float trackStartDistance = 5f;
	[HowinInspectorLabel("不移动")]
	public bool dnotMove = false;
	public GameObject[] skillObjs;
	/// <summary>
	/// The index is wrapped with modulo, so index 5 with three entries uses entry 2.
	/// </summary>
	public float[] trackStartDistances;
	[HowinInspectorLabel("击中目标特效")]
	public GameObject hitEffect;
	[HowinInspectorLabel("使用相机跟随")]
	public bool useCameraFollow;
	[HowinInspectorLabel("跟随的相机")]
	public Camera followCamera;
	[HowinInspectorLabel("相机停止时间（0为不停止）")]
	public float cameraStopTime;
	/// <summary>
	/// Player speed saved when camera follow sets it to zero, and written back when the camera
	/// stops or the lifetime ends.
	/// </summary>
	private float prePlayerSpeed;
	/// <summary>
	/// True for straight flight, false for following the track.
	/// </summary>
	private bool isDirect;
	private Vector3 temptarget;
	private int pathId;
	/// <summary>
	/// wayDistance is the current segment's length, curWayDistance is the hit point's projected
	/// distance from the segment start, and wayDir is the segment's unit direction in the ground's
	/// local space.
	/// </summary>
	private float wayDistance;
	private float curWayDistance;
	private Vector3 wayDir;
	private float defalutCheckWidth = 15f;
	/// <summary>
	/// The first modulo changes index, and that changed value is wrapped again for skillObjs. For
	/// example, index 4 with three distances becomes 1, and with two skill objects it stays 1.
	/// </summary>
	public void Init(int index = 0, float duration = 2.5f)
	{
		tr = base.transform;
		time = 0f;
		lifeTime = duration;
		// Reads tr.position, so it must come after tr is assigned.
		InitTrackInfo();
		if (enemyTrackInfo == null)
		{
			HowinLog.Log(new object[1] { tr.name + ":没有获取到道路信息！检查追赶起始点位置！" });
			moveDir = PlayerControl.Instance.playerModelCtrl.trans.forward;
			tr.position += moveDir * trackStartDistance;
			isDirect = true;
		}
		else
		{
			// When the model faces more than 35 degrees away from the root's forward, the item
			// flies straight along the model's facing instead of following the track.
			if (Vector3.Angle(PlayerControl.Instance.trans.forward, PlayerControl.Instance.playerModelCtrl.trans.forward) > 35f || Vector3.Angle(PlayerControl.Instance.trans.forward, PlayerControl.Instance.playerModelCtrl.trans.forward) < -35f)
			{
				moveDir = PlayerControl.Instance.playerModelCtrl.trans.forward;
				if (trackStartDistances != null && trackStartDistances.Length > 0)
				{
					index %= trackStartDistances.Length;
					tr.position += moveDir * trackStartDistances[index];
				}
				else
				{
					tr.position += moveDir * trackStartDistance;
				}
				isDirect = true;
			}
			else
			{
				if (trackStartDistances != null && trackStartDistances.Length > 0)
				{
					index %= trackStartDistances.Length;
					// The vector returned by MoveForward is added to the current position as the
					// starting offset along the track.
					tr.position += MoveForward(enemyTrackInfo, trackStartDistances[index], true);
				}
				else
				{
					tr.position += MoveForward(enemyTrackInfo, trackStartDistance, true);
				}
				tr.rotation = GetQuaternionLerp(enemyTrackInfo);
				isDirect = false;
			}
		}
		if (skillObjs != null && skillObjs.Length > 0)
		{
			index %= skillObjs.Length;
			ShowSkillObjs(index);
		}
		// Both currentSpeed and characterState.speed are set to zero here, but only currentSpeed
		// is later restored from prePlayerSpeed.
		if (useCameraFollow && followCamera != null)
		{
			followCamera.enabled = true;
			prePlayerSpeed = PlayerControl.Instance.currentSpeed;
			PlayerControl.Instance.currentSpeed = 0f;
			PlayerControl.Instance.characterState.speed = 0f;
			PlayerControl.Instance.character.isInvicinble = true;
		}
	}
	public void InitTrackInfo()
	{
		enemyTrackInfo = GetEnemyTrackInfo();
		preTrackPosition = tr.position;
	}
	/// <summary>
	/// Time only builds up while the game state is Running, so paused time does not count against
	/// the lifetime.
	/// </summary>
	private void Update()
	{
		if (Master.GameState == GameState.Running)
		{
			time += Time.deltaTime;
			// Fires only when cameraStopTime is positive and has passed, which releases the player
			// before the item's lifetime ends.
			if (cameraStopTime > 0f && useCameraFollow && time > cameraStopTime && followCamera != null)
			{
				followCamera.enabled = false;
				PlayerControl.Instance.currentSpeed = prePlayerSpeed;
				PlayerControl.Instance.character.isInvicinble = false;
				PlayerControl.Instance.attackCtrl.ClearAroundMonster();
			}
			if (time > lifeTime)
			{
				if (useCameraFollow && followCamera != null)
				{
					PlayerControl.Instance.currentSpeed = prePlayerSpeed;
					PlayerControl.Instance.character.isInvicinble = false;
					PlayerControl.Instance.attackCtrl.ClearAroundMonster();
				}
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (isDirect)
			{
				if (!dnotMove)
				{
					tr.Translate(moveDir * Time.deltaTime * speed, Space.World);
				}
			}
			else
			{
				if (dnotMove)
				{
					return;
				}
				// The step is speed plus the player's current speed. For example, (20 + 10) × 0.02
				// s moves the item 0.6 units along the track.
				MoveForward(enemyTrackInfo, (speed + PlayerControl.Instance.currentSpeed) * Time.deltaTime, true);
				tr.position = GetEnemyTrackPosition();
				moveDir = tr.position - preTrackPosition;
				// If the item did not move this frame, LookRotation would have no direction, so
				// the identity rotation is used instead.
				if (moveDir != Vector3.zero)
				{
					targetRot = Quaternion.LookRotation(moveDir);
				}
				else
				{
					targetRot = Quaternion.identity;
				}
				// Turns a fraction 5 × deltaTime of the way toward the target each frame, which is
				// 0.1 at 50 fps.
				tr.rotation = Quaternion.Lerp(tr.rotation, targetRot, 5f * Time.deltaTime);
				preTrackPosition = tr.position;
			}
		}
		else if (Master.GameState == GameState.LevelComplete && followCamera != null)
		{
			followCamera.enabled = false;
		}
	}
	/// <summary>
	/// Obstacles get their award and audio on any contact outside shoot mode, but the hit effect
	/// and OnHitBySkill only when CanBeHitFly is true. Monsters are hurt if they are a PetBossCtrl,
	/// hit if they are a boss, and killed otherwise.
	/// </summary>
	private void OnTriggerEnter(Collider col)
	{
		if (col.CompareTag("Obstacle"))
		{
			ObstacleComponent obstacleComponent = col.GetComponent<ObstacleComponent>();
			if (obstacleComponent == null)
			{
				// The ObstacleComponent may sit on a parent of the collider that was hit.
				obstacleComponent = col.transform.GetComponentInParent<ObstacleComponent>();
			}
			if (obstacleComponent != null && !PlayerControl.Instance.isShootMode)
			{
				obstacleComponent.CreateAward();
				obstacleComponent.PlayTriggerAudio();
				if (obstacleComponent.CanBeHitFly())
				{
					if (hitEffect != null)
					{
						GameObject gameObject = UnityEngine.Object.Instantiate(hitEffect);
						if (obstacleComponent.modelCenter != null)
						{
							gameObject.transform.position = obstacleComponent.modelCenter.position;
						}
						else
						{
							gameObject.transform.position = obstacleComponent.obstacleTrans.position;
						}
						UnityEngine.Object.Destroy(gameObject, 1f);
					}
					obstacleComponent.OnHitBySkill();
				}
			}
		}
		else if (col.gameObject.layer == LayerMask.NameToLayer("Monster"))
		{
			MonsterControl monsterControl = col.gameObject.GetComponentInParent<MonsterControl>();
			if (monsterControl != null)
			{
				if (monsterControl is PetBossCtrl)
				{
					(monsterControl as PetBossCtrl).OnSkillHurt();
				}
				else if (monsterControl.isBoss)
				{
					monsterControl.OnSkillHit();
				}
				else
				{
					monsterControl.OnSkillKilled();
				}
			}
			else
			{
				// A Monster-layer object with no MonsterControl gets the kill as a message, and no
				// receiver is required.
				col.gameObject.SendMessageUpwards("OnSkillKilled", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// The track point is raised by trackHeight along the item's current up direction.
	/// </summary>
	private Vector3 GetEnemyTrackPosition()
	{
		return enemyTrackInfo.GetCurrentPosition() + tr.rotation * Vector3.up * trackHeight;
	}
	/// <summary>
	/// Casts a ray from 3 units above the item, along its down direction, up to 500 units against
	/// the Ground layer only. It returns null on a miss or when no segment contains the hit point.
	/// </summary>
	private EnemyTrackInfo GetEnemyTrackInfo()
	{
		EnemyTrackInfo enemyTrackInfo = new EnemyTrackInfo();
		temptarget = tr.position + tr.up * 3f;
		RaycastHit hitInfo;
		if (Physics.Raycast(temptarget, -tr.up, out hitInfo, 500f, 1 << LayerMask.NameToLayer("Ground")))
		{
			enemyTrackInfo.curGround = hitInfo.collider.GetComponentInParent<Ground>();
			pathId = GetPathId(hitInfo.collider, hitInfo.point);
			// pathId starts at 1, so it is shifted down by one to index trackNodes.
			enemyTrackInfo.curGroundNodes = enemyTrackInfo.curGround.trackNodes[pathId - 1].nodes;
			Vector3 itemPos = enemyTrackInfo.curGround.transform.InverseTransformPoint(tr.position);
			Vector3 groundHitPos = enemyTrackInfo.curGround.transform.InverseTransformPoint(hitInfo.point);
			enemyTrackInfo.trackPoint.curIndex = GetWaypointIndex(enemyTrackInfo.curGroundNodes, hitInfo.point);
			if (enemyTrackInfo.trackPoint.curIndex == -1)
			{
				return null;
			}
			// GetWaypointIndex returns at most Length - 2, so the node at curIndex + 1 always
			// exists.
			wayDistance = Vector3.Distance(enemyTrackInfo.curGroundNodes[enemyTrackInfo.trackPoint.curIndex].position, enemyTrackInfo.curGroundNodes[enemyTrackInfo.trackPoint.curIndex + 1].position);
			Vector3 curWayStartPos = enemyTrackInfo.curGround.transform.InverseTransformPoint(enemyTrackInfo.curGroundNodes[enemyTrackInfo.trackPoint.curIndex].position);
			Vector3 curWayEndPos = enemyTrackInfo.curGround.transform.InverseTransformPoint(enemyTrackInfo.curGroundNodes[enemyTrackInfo.trackPoint.curIndex + 1].position);
			wayDir = (curWayEndPos - curWayStartPos).normalized;
			Vector3 wayDirEx = groundHitPos - curWayStartPos;
			float angle = Vector3.Angle(wayDir, wayDirEx);
			float hurtDir = (Vector3.Dot(Vector3.up, Vector3.Cross(wayDir, wayDirEx)) < 0f) ? 1 : (-1);
			angle *= hurtDir;
			float groundHitDistanceFromStart = wayDirEx.magnitude;
			// Projects the hit point onto the segment. For example, a hit 4 units from the segment
			// start at 60 degrees gives 4 × cos 60° = 2.
			curWayDistance = groundHitDistanceFromStart * Mathf.Cos(angle * Mathf.Deg2Rad);
			enemyTrackInfo.trackPoint.deltaDistance = curWayDistance;
			// Keeps the item's starting height above the projected track point, which
			// GetEnemyTrackPosition then holds.
			trackHeight = itemPos.y - (curWayStartPos + wayDir * curWayDistance).y;
			RefreshGroundNode(enemyTrackInfo);
			return enemyTrackInfo;
		}
		return null;
	}
	/// <summary>
	/// A BuildPathSelect on the collider takes priority. After that, an ancestor named like
	/// "track2" gives 2, and the default is 1. int.Parse throws if the text left after removing
	/// "track" is not an integer.
	/// </summary>
	public int GetPathId(Collider collider, Vector3 hitPoint)
	{
		BuildPathSelect component = collider.GetComponent<BuildPathSelect>();
		if (component != null)
		{
			return component.pathId;
		}
		if (collider.name.Contains("RoadShoulder"))
		{
			return int.Parse(collider.transform.parent.parent.parent.name.Replace("track", ""));
		}
		if (collider.transform.parent.parent.name.Contains("track"))
		{
			return int.Parse(collider.transform.parent.parent.name.Replace("track", ""));
		}
		return 1;
	}
	/// <summary>
	/// The first and last segments are tested with the two-node quad check, and middle segments
	/// with the three-node form. The first match wins; fewer than two nodes, or no match, returns
	/// -1.
	/// </summary>
	public int GetWaypointIndex(Transform[] trackNode, Vector3 pos)
	{
		for (int i = 0; i < trackNode.Length - 1; i++)
		{
			if (((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], defalutCheckWidth, defalutCheckWidth)) || (i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], defalutCheckWidth, defalutCheckWidth))) ? true : false)
			{
				return i;
			}
			if (i < trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, defalutCheckWidth, defalutCheckWidth))
			{
				return i;
			}
		}
		return -1;
	}
	/// <summary>
	/// Turns on only the entry at ShowIndex; an index out of range turns every entry off.
	/// </summary>
	public void ShowSkillObjs(int ShowIndex)
	{
		if (skillObjs == null)
		{
			return;
		}
		for (int i = 0; i < skillObjs.Length; i++)
		{
			if (i == ShowIndex)
			{
				skillObjs[i].SetActive(true);
			}
			else
			{
				skillObjs[i].SetActive(false);
			}
		}
	}
	/// <summary>
	/// With the component disabled, Update stops, so the lifetime countdown and self-destroy stop
	/// too.
	/// </summary>
	public void DisableScript()
	{
		if (followCamera != null)
		{
			followCamera.gameObject.SetActive(false);
		}
		base.enabled = false;
	}
}
