/*
 * Base controller for runners. It caches the Character, Running and SplineRun components and holds
 * the active CharacterState, whose speed and direction drive movement. Trigger contacts with
 * obstacles, props, bombs and monsters are handled here, with damage reported as
 * CharacterGetHurtEvent through GameEventDispatcher. One timed buff is tracked at a time.
 * Subclasses override UpdateLate and the empty On... hooks; LateUpdate runs UpdateLate before
 * ticking the buff.
 */
using UnityEngine;
using System.Collections.Generic;

//角色移动、跳跃及更换跑动状态
[RequireComponent(typeof(Character), typeof(CharacterController))]
public class CharacterControl : MonoBehaviour
{
	private static CharacterControl instance;

	public float startSpeed = 30.0f;
	[HideInInspector]
	public Transform trans;
	[HideInInspector]
	public CharacterState characterState;
	[HideInInspector]
	public Character character;
	//角色的跑动状态
	[HideInInspector]
	public Running running;
	[HideInInspector]
	public SplineRun splineRun;
	[HideInInspector]
	public RailMove railMove;

	//角色当前速度
	public float currentSpeed;
	//角色跳跃纵向速度。
	public float verticalSpeed;
	//角色重力
	public float gravity;
	//道路宽度
	public float roadWidth = 3f;

	public PlayerModelController playerModelCtrl;
	public AnimatorControl playerAnimCtrl;

	public CharacterEventReceiver eventReveiver;

	[HideInInspector]
	public Collider curCollider;

	public bool isDirKey = true;

	//buff
	public bool isBuffProp = false;
	float curBuffTime = 0;
	float buffKeepDuration = 0;
	BuffPropType buffType;

	public bool NeedSplineRunRot = false;

	//处理碰撞的障碍物用字典缓存， 优化碰撞使用
	Dictionary<GameObject, ObstacleComponent> obstacleCompDic;

	//当前地块是否换了(当角色变化的时候. 强制刷新地形移动方向)
	public bool changeCurGround = false;

	//设置isBuffProp true
	public void SetBuffProp(BuffPropType type, float duration)
	{
		// A new buff replaces the tracked one and restarts its timer; only 护盾 sets the shield
		// flag.
		curBuffTime = 0;
		isBuffProp = true;
		buffType = type;
		buffKeepDuration = duration;
		if (type == BuffPropType.护盾)
			character.isShield = true;
	}

	//buffKeepDuration 秒后 buff 结束
	void UpdateBuffProp()
	{
		if (!isBuffProp)
			return;
		curBuffTime += Time.deltaTime;
		// With duration 5, the buff ends on the first LateUpdate where accumulated time reaches 5.
		if (curBuffTime >= buffKeepDuration)
		{
			isBuffProp = false;
			if (buffType == BuffPropType.护盾)
				character.isShield = false;
		}
	}

	public void Start()
	{
		Init();
	}

	/// <summary>
	/// Start calls this, and CommonMoveCtrl also calls it from OnEnable. Running and SplineRun are
	/// initialised only if present, and Running becomes the starting state even when it is null.
	/// </summary>
	public virtual void Init()
	{
		trans = transform;

		eventReveiver = GetComponent<CharacterEventReceiver>();
		character = GetComponent<Character>();

		running = GetComponent<Running>();
		if (running != null)
			running.Init();
		splineRun = GetComponent<SplineRun>();
		if (splineRun != null)
			splineRun.Init();

        // Recreated on every Init, so re-enabling clears the lookup cache.
        obstacleCompDic = new Dictionary<GameObject, ObstacleComponent>();

        SetCharacterState(running);
    }

    public void LateUpdate()
    {
        UpdateLate();
        UpdateBuffProp();
    }

    public virtual void UpdateLate()
	{

	}

	/// <summary>
	/// Branches are tested in order and only the first match runs, so an object tagged Obstacle on
	/// the Monster layer is treated as an obstacle.
	/// </summary>
	void OnTriggerEnter(Collider col)
	{
        //障碍物
        if (col.CompareTag("Obstacle") || col.CompareTag("Obstacle_Interective"))
        {
			ObstacleComponent obstacleComp = GetObstacleComponentUpwards(col.gameObject);
			if (obstacleComp != null)
			{
				// A riding character knocks hittable obstacles flying instead of taking the hit.
				if (character.isRide && !obstacleComp.CheckHitFly() && obstacleComp.CanBeHitFly())
				{
					obstacleComp.OnHitFly();
				}
				else
				{
					// triggerType 0 always hits; 上跳 obstacles are avoided while jumping, and 下滑
					// ones while rolling or roll-looping.
					if (obstacleComp.triggerType == 0 ||
						(obstacleComp.triggerType == TriggerType.上跳 && !character.isJump) ||
						(obstacleComp.triggerType == TriggerType.下滑 && !character.isRoll && !character.isRollLoop))
					{
						obstacleComp.GetObstacle(this);
						if (obstacleComp.staticsticsType == StatisticsType.怪物)
						{
							GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(obstacleComp));
						}
					}
				}
			}
		}

        //道具
        else if (col.CompareTag("Prop"))
        {
            PropSpawn prsapwnComp = col.GetComponent<PropSpawn>();
            if (prsapwnComp != null)
            {
                prsapwnComp.GetProp(this);
			}
        }

        //炸弹
        else if (col.CompareTag("Bomb"))
        {
			GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1f, true));
        }

		else if (col.gameObject.layer == LayerMask.NameToLayer("Monster"))
		{
			MonsterControl ctrl = col.gameObject.GetComponentInParent<MonsterControl>();
			if (ctrl != null && ctrl.isBoss)//boss不被撞死
				return;
			if (ctrl != null)
			{
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(ctrl.attackforce, true));
				ctrl.OnSkillKilled();
			}
			else
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1f, true));
		}


    }

	//向上查找含有ObstacleComponent的父类
	ObstacleComponent GetObstacleComponentUpwards(GameObject col)
	{
		// Walks up the parents until one has an ObstacleComponent and caches the hit. A miss is
		// not cached, so it walks again next time.
		ObstacleComponent obstacleComp = null;
		if (obstacleCompDic.ContainsKey(col))
		{
			obstacleComp = obstacleCompDic[col];
		}
		else
		{
			Transform trans = col.transform;
			while (trans != null)
			{
				obstacleComp = trans.GetComponent<ObstacleComponent>();
				if (obstacleComp != null)
				{
					obstacleCompDic.Add(col, obstacleComp);
					break;
				}
				trans = trans.parent;
			}
		}

		return obstacleComp;
	}

	public void SetCharacterState(CharacterState characterState)
	{
		this.characterState = characterState;
	}

	[HideInInspector]
	public bool changeCharacterState = false;
	Vector3 characterStateMoveDirect;
	/// <summary>
	/// Only Running and SplineRun switch the state; any other type leaves it unchanged.
	/// </summary>
	public void SetCharacterState(CharacterStateChangeEvent gameEvent)
	{
		switch (gameEvent.characterStateType)
		{
			case CharacterStateType.Running:
				characterState = running;
			break;
			case CharacterStateType.SplineRun:
				characterState = splineRun;
			break;
		}
	}

	/// <summary>
	/// While changeCharacterState is set, one call returns the cached previous direction and clears
	/// the flag; otherwise the state's direction is fetched and cached.
	/// </summary>
	public Vector3 GetMoveDirect()
	{
		if (!changeCharacterState)
		{
			return characterStateMoveDirect = characterState.GetMoveDirect();
		}
		else
		{
			changeCharacterState = false;
			return characterStateMoveDirect;
		}
	}

	public float GetCurrentSpeed()
	{
		// State speed times the shared multiplier: 30 with a multiplier of 1.5 gives 45.
		return characterState.speed * CharacterState.speedMultiplier;
	}

	public bool IsPlayer
	{
		get
		{
			return gameObject.CompareTag("Player");
		}
	}

	//角色飞行状态结束 
	public virtual void OnFlyOver()
	{
	}
	//角色跳跃
	public virtual void OnJump()
	{
	}
	//角色做滚动动作
	public virtual void OnRoll()
	{
	}

	//角色现在不在靠左前进
	public virtual void OnTurnLeft(bool isTurnBack)
	{
	}

	//角色现在不在靠右前进
	public virtual void OnTurnRight(bool isTurnBack)
	{
	}

	//角色地面加速
	public virtual void OnStartAcc()
	{
	}

	//角色中途再次弹跳
	public virtual void OnBounceJump()
	{
	}

	//角色重新回到地面
	public virtual void OnGround()
	{

	}

	//角色受伤
	public virtual void OnHurt()
	{
	}

	//角色死亡
	public virtual void OnDead()
	{
	}

	//角色复活
	public virtual void OnResurrect()
	{

	}

	//角色当前攻击的击杀障碍物结束
	public virtual void OnDestroyObstacle()
	{

	}

	//收到玩家的滑动操作
	public void HandleSwipe(SwipeDir dir)
	{		
		// Swipes are dropped with no state or while isDirKey is false.
		if (characterState != null && isDirKey)
		{
			characterState.HandleSwipe(dir);
		}
	}
}
