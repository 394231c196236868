/*
 * Builds a serializable snapshot of one placed obstacle: its container id, identifier, local
 * transform, show and hide distances, screen-shake and hit-fly flags, and the parameters of its
 * trigger result and its movement. CreateObstacleComponentInfo makes a fresh instance, fills it
 * with SetStaticObstacleInfo and then with SetTriggerResultData. SetObstacleAttribute is a
 * separate call that picks SetSplineObstacleInfo or SetMoveObstacleInfo from the move component's
 * type. Any field that no called branch writes keeps its initializer value, such as
 * paraCurveMoveTime 2 or gravity 15.
 */
using System;
using UnityEngine;

[Serializable]
public class ObstacleComponentFieldInfo
{
	public bool isSpawned = false;
	public bool isHide = false;

	public int containerId = 0;

	public int obstacleID = 0;
	public float moveSpeed = 0.0f;
	public float activeDistance = 0.0f;
	public Vector3 localPosition;
	public Quaternion localRotation;
	public Vector3 localScale;
	
	public int moveType;
	
	//激活条件
	public int moveActiveType;
	public bool needDestroyWhenMoveEnd = false;
	public float loopTime = 0.0f;

	public Vector3 moveStart;
	public Vector3 moveEnd;
	public Vector3 PointA;
	public Vector3 PointB;
	public float rotationSmooth;
	public bool useParaCurveMove;
	public string paraTargetName;
	public Vector3 paraCurveMove_localPosition;
	public Quaternion paraCurveMove_localRotation;
	public float paraCurveMoveTime = 2.0f;
	public float upspeed = 10f;
	public TriggerTargetInfo triggerTargetInfo = null;



	public LocalMoveType localMoveType;
	public bool isLoop = false;
	public bool isLocal = false;
	public Vector3[] splineNodePos;
	public Quaternion[] splineNodeRot;
	public float[] durations;
	public float startSpeed;
	public int RotType;
	public Vector3 bounceTarget;
	public Vector3 bounceStart;
	public bool AutoClose = true;

	//当做掉落物品障碍时用
	public Vector3 newObjPos;
	public Vector3 newObjRot;
	public float newObjTime = 1.0f;
	public float flyTime = 1.0f;
	public float shiftAngle = 0.0f;
	

	/// <summary>
	/// upSpeed (default 15) is a different field from the lower-case upspeed above (default 10):
	/// the 碰撞击飞 trigger result writes upSpeed, while the parabola move settings write upspeed.
	/// </summary>
	public float upSpeed = 15.0f;
	public float flySpeed = 15.0f;
	public float gravity = 15.0f;

	public int triggerResult;
	public bool isCanShift = false;
	public float accTime = 0.7f;
	public float delyTime = 0.0f;


	public Vector3[] awardPoses;
	public float[] awardTimes;

	#region DynamicObstacle
	public int activeType;
	public ObstacleAnimClip[] showAnimClips;
	public float showAnimDis = 0.0f;
	public ObstacleAnimClip[] idleAnimClips;
	public ObstacleAnimClip[] activeAnimClips;
	public ObstacleAnimClip[] activedAnimClips;
	public float activeAnimDis = 0.0f;

	public bool up;
	public bool down;
	public bool left;
	public bool right;


	#endregion

	#region MovingObstacle

	public float showRate = 1.0f;




	//追踪，随机移动的障碍纹理人
	public AIType aiType;
	public bool random;
	
	//形变障碍物
	public float MO_health;
	public bool MO_flyToPlayer;
	public float MO_flySpeed;
	
	//固定在空间一个点上的纹理人
	public int MO_StayPosID;//位置的序号
	
	#endregion

	public bool useOwnHideDistance = false;
	public float OwnHideDistance;
	public bool useOwnShowDistance = false;
	public float showDistance;

	//能否实现震屏
	public bool useShakeScreen = false;
	//震屏的时间
	public float shakeTime;
	//震屏的幅度
	public float shakeIntensity;
	//是否根据真实距离来移动距离
	public bool useRealDistance = false;

	//ChangePoint
	public ChangePointExMotion[] cpexMotions = null;
	public float[] changePoints = null;

	public bool cannotBeHitFly = false;
	

	/// <summary>
	/// Static info is copied before the trigger-result data. Movement data is not filled here, so a
	/// caller that needs it must also call SetObstacleAttribute.
	/// </summary>
	public static ObstacleComponentFieldInfo CreateObstacleComponentInfo(ObstacleComponent obstacleComponent)
	{
		ObstacleComponentFieldInfo obsInfo = new ObstacleComponentFieldInfo();
		obsInfo.SetStaticObstacleInfo(obstacleComponent);
		obsInfo.SetTriggerResultData(obstacleComponent);

		return obsInfo;
	}


	public void SetStaticObstacleInfo(ObstacleComponent obstacleComp)
	{
		Transform trans = obstacleComp.transform;
		// trans.parent must exist, because GetComponent is called on it directly. A parent without
		// an ObstacleContainer gives containerId 0, the same value as the field default.
		ObstacleContainer container = trans.parent.GetComponent<ObstacleContainer>();
		this.containerId = (container == null ? 0 : container.containerId);

		this.obstacleID = obstacleComp.obstacleID;

		// These values are in local space, relative to the obstacle's parent.
		this.localPosition = trans.localPosition;
		this.localRotation = trans.localRotation;
		this.localScale = trans.localScale;

		this.showRate = obstacleComp.showRate;
		this.useOwnHideDistance = obstacleComp.useOwnHideDistance;
		this.OwnHideDistance = obstacleComp.OwnHideDistance;
		this.useOwnShowDistance = obstacleComp.useOwnShowDistance;
		this.showDistance = obstacleComp.showDistance;
		this.useShakeScreen = obstacleComp.useShakeScreen;
		this.shakeTime = obstacleComp.shakeTime;
		this.shakeIntensity = obstacleComp.shakeIntensity;
		this.cannotBeHitFly = obstacleComp.cannotBeHitFly;
	}
	
	public void SetObstacleAttribute(ObstacleComponent obstacleComponent)
	{
		// Only the 曲线移动 and 两点移动 move types copy anything; any other type leaves the movement
		// fields at their defaults. moveComponent must be non-null.
		switch (obstacleComponent.moveComponent.type)
		{
			case ObstacleMoveType.曲线移动:
				SetSplineObstacleInfo(obstacleComponent.moveComponent.splineObstacleAttribute);
				break;
			case ObstacleMoveType.两点移动:
				SetMoveObstacleInfo(obstacleComponent.moveComponent.moveObstacleAttribute);
				break;
		}
	}

	public void SetMoveObstacleInfo(MoveObstacleAttribute attribute)
	{
		// pointA and pointB become moveStart and moveEnd, while the attribute's separately named
		// PointB goes into this.PointB; this method does not set the PointA field.
		this.moveStart = attribute.pointA;
		this.moveEnd = attribute.pointB;
		this.PointB = attribute.PointB;
		this.moveSpeed = attribute.Speed;
		this.rotationSmooth = attribute.RoationSmooth;
		this.activeDistance = attribute.ActiveDistance;
		this.isLoop = attribute.isLoop;
		this.isLocal = attribute.isLocal;
		this.useParaCurveMove = attribute.useParaCurveMove;
		this.paraCurveMoveTime = attribute.paraCurveMoveTime;
		this.upspeed = attribute.upspeed;
		// paraTarget may be unassigned; the parabola target fields then keep their defaults.
		if (attribute.paraTarget != null)
		{
			this.paraTargetName = attribute.paraTarget.name;
			this.paraCurveMove_localPosition = attribute.paraTarget.localPosition;
			this.paraCurveMove_localRotation = attribute.paraTarget.localRotation;
		}
	}

	public void SetSplineObstacleInfo(SplineObstacleAttribute attribute)
	{
		this.isLoop = attribute.isLoop;
		this.AutoClose = attribute.AutoClose;
		this.moveSpeed = attribute.speed;
		this.activeDistance = attribute.ActiveDistance;
		this.isLocal = attribute.isLocal;
		// A null or empty guide-point array only logs the obstacleID and leaves splineNodePos and
		// splineNodeRot as they were, which is null on a fresh instance. Otherwise both arrays get
		// one entry per guide transform, in the same order: three transforms fill indices 0 to 2
		// of each.
		if (attribute.mTransforms == null || attribute.mTransforms.Length == 0)
		{
			HowinLog.Log("移动障碍没有设置引导点，obstacleID = " + obstacleID);
		}
		else
		{
			splineNodePos = new Vector3[attribute.mTransforms.Length];
			for (int i = 0; i < splineNodePos.Length; i++)
			{
				// Each element of mTransforms is read without a null check, so every entry must be
				// assigned.
				splineNodePos[i] = attribute.mTransforms[i].localPosition;
			}

			splineNodeRot = new Quaternion[attribute.mTransforms.Length];
			for (int i = 0; i < splineNodeRot.Length; i++)
			{
				splineNodeRot[i] = attribute.mTransforms[i].localRotation;
			}
		}
	}

	public void SetTriggerResultData(ObstacleComponent obstacleComp)
	{
		TriggerResultData data = obstacleComp.triggerData;
		// The enum is stored as its int value. The switch then copies only the fields that belong
		// to that result, so any result not listed sets nothing but triggerResult.
		this.triggerResult = (int)obstacleComp.triggerResult;
		switch (obstacleComp.triggerResult)
		{
			case TriggerResult.弹跳:
				// Both transforms on triggerData must be assigned. Their local positions are
				// stored, so each is relative to its own parent.
				this.bounceTarget = data.bounceTarget.localPosition;
				this.bounceStart = data.bounceStart.localPosition;
				this.flySpeed = data.flySpeed;
				this.gravity = data.gravity;
				this.isCanShift = data.isCanShift;
				break;
			case TriggerResult.碰撞击飞:
				this.flySpeed = data.flySpeed;
				this.upSpeed = data.upSpeed;
				this.gravity = data.gravity;
				// The trigger data's newPrefabTime is stored under the name newObjTime.
				this.newObjTime = data.newPrefabTime;
				this.flyTime = data.flyTime;
				this.shiftAngle = data.shiftAngle;
				break;
			case TriggerResult.加速:
				this.accTime = data.accTime;
				break;
			case TriggerResult.生成物体:
				this.delyTime = data.delyTime;
				// For this result the position and rotation come from obstacleTrans, not from
				// triggerData, and the rotation is kept as Euler angles.
				this.newObjPos = obstacleComp.obstacleTrans.localPosition;
				this.newObjRot = obstacleComp.obstacleTrans.localEulerAngles;
				break;
		}
	}
}
