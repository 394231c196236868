/*
 * Runs the player through a level. Init fills the shared CharacterControl fields from sibling
 * components. Update then gives currentSpeed to the active characterState and calls Move, but only
 * while the game is Running or LevelComplete; UpdateLate uses the same gate. Animation callbacks
 * are turned into AnimatorEvents on GameEventDispatcher. OnDead switches the game to Die and
 * blocks pausing, and Resurrection restores health, sends its events and only then sets Running
 * again. A static instance, set in Awake and Init and otherwise found by a scene search, lets
 * other code reach the player through Instance.
 */
using UnityEngine;

/// <summary>
/// 玩家控制: the CharacterControl of the player. It sits on the player's root object in the game
/// scene with Character, Healthy, the movement states, SkillControl, CharacterEventReceiver and
/// PlayerInput; playerContainer (ShipsControl) creates the role's model under it. While the game
/// runs, the active state moves the player at currentSpeed each frame.
/// </summary>
public class PlayerControl : CharacterControl
{
	private static PlayerControl instance;

	//角色模型容器
	public ShipsControl playerContainer;
	//玩家输入
	[HideInInspector]
	public PlayerInput playerInput;
	//攻击控制
	[HideInInspector]
	public PlayerAttackCtrl attackCtrl;

	//影子
	public GameObject ShadowContainer;
	//射击模式下挡住子弹的空气墙
	public Transform AirWall;
	//飞行怪物停留的位置
	public Transform[] FlyMonsterStayPoses;
	//召唤全部机甲的预制
	public GameObject CallAllAtmPrefab;

	//射击模式
	public bool isShootMode = false;
	//第一人称视角
	public bool useFirstView = false;
	//射击不检查UV
	[HideInInspector]
	public bool ShootDontCheckNoUV = false;

	void Awake()
	{
		// Registering here lets Instance answer without a scene search even before Init has run.
		instance = this;
	}

	public override void Init()
	{
		base.Init();
		instance = this;
		currentSpeed = startSpeed;
		// 玩家的移动推动当前地块和路段前进
		changeCurGround = true;
		character.playerCtrl = this;
		// Healthy is looked up only when unset, so one assigned earlier is kept.
		if (character.healthy == null)
			character.healthy = GetComponent<Healthy>();
		playerInput = GetComponent<PlayerInput>();
		attackCtrl = GetComponent<PlayerAttackCtrl>();
		// When none is assigned in the inspector, any ShipsControl under the player is used.
		if (playerContainer == null)
			playerContainer = GetComponentInChildren<ShipsControl>();
	}

	public void Update()
	{
		// The player also moves after LevelComplete is set; any other state, such as Die, freezes
		// movement.
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (characterState != null)
			{
				// Speed is pushed into the state every frame, so a state switched in mid-run moves
				// at the current speed on its first Move.
				characterState.speed = currentSpeed;
				characterState.Move();
			}
		}
	}

	public override void UpdateLate()
	{
		if (Master.GameState == GameState.Running || Master.GameState == GameState.LevelComplete)
		{
			if (characterState != null)
				characterState.UpdateLate();
		}
	}

	/// <summary>
	/// 是否接受滑动操作
	/// </summary>
	public bool EnableInput
	{
		// EnableInput is another name for the inherited isDirKey flag.
		get { return isDirKey; }
		set { isDirKey = value; }
	}

	#region 动画事件
	public override void OnJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump));
	}

	public override void OnRoll()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll));
	}

	public override void OnTurnLeft(bool isTurnBack)
	{
		// The second argument carries isTurnBack as 1 or 0.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, (isTurnBack ? 1 : 0)));
	}

	public override void OnTurnRight(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, (isTurnBack ? 1 : 0)));
	}

	public override void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump));
	}

	public override void OnGround()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground));
	}

	public override void OnHurt()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt));
	}

	/// <summary>
	/// 死亡: 停止跑动, 播放死亡动作, 弹出复活
	/// </summary>
	public override void OnDead()
	{
		character.isDead = true;
		Master.SetState(GameState.Die);
		// Pausing stays blocked while dead and is given back in Resurrection.
		Master.canPause = false;
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead, 1));
		if (LTUIInterface.instance != null)
			LTUIInterface.instance.ShowResurrect();
	}

	public override void OnResurrect()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Resurrection, 1));
	}
	#endregion

	/// <summary>
	/// 复活: 回满血量, 无敌一段时间, 继续跑
	/// </summary>
	public void Resurrection()
	{
		character.isDead = false;
		// Health is restored first; the game returns to Running only after the resurrection events
		// are sent.
		character.healthy.OnResurrection();
		OnResurrect();
		GameEventDispatcher.dispatcherEvent(this, new CharacterResurrectionEvent());
		Master.SetState(GameState.Running);
		Master.canPause = true;
	}

	public void ShowShadow()
	{
		if (ShadowContainer != null)
			ShadowContainer.SetActive(true);
	}

	public void HideShadow()
	{
		if (ShadowContainer != null)
			ShadowContainer.SetActive(false);
	}

	public void EnableBulletEmitter(bool enable)
	{
		playerModelCtrl.EnableBulletEmitter(enable);
	}

	public void ResetFireWave()
	{
		playerModelCtrl.ResetFireWave();
	}

	public void ResetShootType()
	{
		playerModelCtrl.ResetShootType();
	}

	/// <summary>
	/// 不再使用临时子弹, 回到自己的子弹
	/// </summary>
	public void UseTempBullet()
	{
		playerModelCtrl.UseTempBullet(null, null, false);
	}

	/// <summary>
	/// 反向跑: 模型转身朝后
	/// </summary>
	public void StartRunBack(bool isBack)
	{
		character.isRunBack = isBack;
		if (playerModelCtrl != null)
			playerModelCtrl.transform.localRotation = isBack ? Quaternion.Euler(0f, 180f, 0f) : Quaternion.identity;
	}

	/// <summary>
	/// 防守时后退并自由射击
	/// </summary>
	public void RunBackAndFreeShoot()
	{
		if (!character.isRunBack)
			StartRunBack(true);
		// The isShootMode check means the emitter is enabled once, and later calls change nothing.
		if (!isShootMode)
		{
			isShootMode = true;
			EnableBulletEmitter(true);
		}
	}

	/// <summary>
	/// 玩家在道路上的位置 (怪物用它量与玩家的道路距离)
	/// </summary>
	public EnemyTrackInfo playerTrackInfo
	{
		get
		{
			EnemyTrackInfo info = new EnemyTrackInfo();
			Ground ground = GroundManager.Instance.curGround;
			// With fewer than two nodes there is no segment to measure along, so an info with no
			// ground comes back.
			if (ground == null || ground.trackNode == null || ground.trackNode.Length < 2)
				return info;
			Transform[] nodes = ground.trackNode;
			info.curGround = ground;
			info.curGroundNodes = nodes;
			// Clamping to Length - 2 keeps i + 1 valid: with 5 nodes, an index of 4 becomes 3,
			// measuring along the last segment 3 to 4.
			int i = Mathf.Clamp(ground.GetWaypointIndex(trans.position), 0, nodes.Length - 2);
			info.trackPoint.curIndex = i;
			// This is the signed distance along segment i: node i at (0,0,0), node i+1 at (0,0,10)
			// and the player at (1,0,4) give 4; a player behind node i gets a negative value.
			info.trackPoint.deltaDistance = Vector3.Dot(trans.position - nodes[i].position, (nodes[i + 1].position - nodes[i].position).normalized);
			return info;
		}
	}

	public static PlayerControl Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<PlayerControl>();
			return instance;
		}
	}
}
