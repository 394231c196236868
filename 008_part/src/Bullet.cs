/*
 * Drives one projectile from setup to impact. Init or InitLocal first chooses the layers to hit,
 * the target point and the per-type setup. Update then sends each frame to the movement routine
 * for the BulletType, after the optional startWaitTime delay and only while the game is running or
 * the bullet is a preview. Player bullets hit by raycasting along their path and sending
 * OnBulletHurt, OnStun, OnHurt and OnSlow messages upwards. The monster paths of several types
 * instead dispatch a CharacterGetHurtEvent on arrival unless the player's shield is up. Counters
 * such as moveDis, ctimer and idleMoveTimer are shared between the init methods and the per-frame
 * routines, so Init or InitLocal must run before the first moving frame.
 */
using UnityEngine;

/// <summary>
/// 子弹对象
/// </summary>
public class Bullet : MonoBehaviour {
	/// <summary>
	/// 子弹对象基本属性 速度
	/// </summary>
	public int BulletID;
	/// <summary>
	/// Units per second along the path. LineTargetMove and FollowTarget overwrite it each frame
	/// with idleSpeed or an accelerating value, and the mech overload of SetAddAttri replaces it
	/// from config.
	/// </summary>
	public float speed = 50f;

	/// <summary>
	/// Seconds at the start of LineTargetMove and FollowTarget during which speed is held at
	/// idleSpeed. After that, speed grows by lineAccSpeed per second until it reaches lineMaxSpeed.
	/// </summary>
	public float idleTime = 0;
	public float idleSpeed = 50f;
	public float lineAccSpeed = 10f;
	/// <summary>
	/// The damage.
	/// </summary>
	public float damage = 1f;
	/// <summary>
	/// 子弹对象基本属性 射程
	/// </summary>
	public float range = 30f;
	/// <summary>
	/// 子弹对象当前状态 转向
	/// </summary>
	public float turnSpeed = 1f;
	/// <summary>
	/// Added to turnSpeed every second in FollowTarget, so a homing bullet turns harder the longer
	/// it chases; turnSpeed 1 with turnSpeedAcc 3 is 4 after one second.
	/// </summary>
	public float turnSpeedAcc = 3f;

	/// <summary>
	/// Seconds since Init or InitLocal, compared with idleTime; both init methods reset it.
	/// </summary>
	private float idleMoveTimer = 0;
	
	/// <summary>
	/// The check comes before the add, so speed can end up to one frame's lineAccSpeed times
	/// deltaTime above this cap.
	/// </summary>
	public float lineMaxSpeed = 50f;
	
	/// <summary>
	/// FollowTarget compares these with the squared distance to the target, so 15 and 5 mean about
	/// 3.87 and 2.24 world units. Beyond followPathDis the bullet steers by yaw, between the two it
	/// flies straight at the target, and within destroyDis it hits.
	/// </summary>
	public float followPathDis = 15f;
	public float destroyDis  = 5f;
	public float rayRange = 2;
	/// <summary>
	/// Fraction of the distance to targetPos that a BulletType.直线销毁 bullet travels: 20 units and
	/// 0.5 give a range of 10.
	/// </summary>
	public float moveBacPer = 0;

	/// <summary>
	/// Bomb damage goes as OnHurt to every enemy-layer collider within bulletBombRange on a ray
	/// hit, and only when both values are positive. The three chances are percentages compared with
	/// the integer Random.Range(0, 100), which returns 0 to 99, so 25 means 25 hits in 100.
	/// </summary>
	public float bulletBombDamage = 0;
	public float bulletBombRange = 0;
	public float stunChance = 0;
	public float critChance = 0;
	public float passChance = 0;

	/// <summary>
	/// Seconds that Update waits, counting in Timer, before any movement; SplitMove gives its
	/// children splitWaitTime here.
	/// </summary>
	public float startWaitTime = 0;
	/// <summary>
	/// 子弹对象当前状态 对象链接位置
	/// </summary>
	[HideInInspector]
	public Transform self;
	/// <summary>
	/// 子弹对象基本属性 对象类型
	/// </summary>
	public BulletType type;
	/// <summary>
	/// 子弹对象基本属性 目标对象
	/// </summary>
	public MonsterControl targetMonster;
	/// <summary>
	/// Bit mask built by the init methods. Player bullets mask Monster, Obstacle and Ground, so
	/// raycasts also stop on scenery; monster bullets mask only Player.
	/// </summary>
	private int enemyLayer;
	/// <summary>
	/// 子弹对象归属 玩家、怪物
	/// </summary>
	public BulletOwner owner;
	/// <summary>
	/// 子弹对象链接对象 目标
	/// </summary>
	public Transform target;

	/// <summary>
	/// Travel direction for the straight, split and zigzag paths. Init takes it from the yawed
	/// forward vector, or aims it straight at targetPos for isNoDamage bullets.
	/// </summary>
	private Vector3 moveDirect;
	/// <summary>
	/// 子弹对象 爆炸效果
	/// </summary>
	public GameObject exploreEffect;

	/// <summary>
	/// Remaining jumps of a BulletType.闪电链 chain; each copy spawned by DoFlashAttack gets one
	/// fewer, so 4 strikes up to five targets counting the first. FlashSize divides the link length
	/// into its z scale: a 20-unit gap with FlashSize 40 gives 0.5.
	/// </summary>
	public int FlashHitNum = 4;
	public float FlashSize = 40;
	[HideInInspector]
	public bool isCopyFlash = false;
	/// <summary>
	/// Filled by SetAddAttri and sent with OnSlow on a hit only when slowTime is positive.
	/// </summary>
	private SlowInfo slowInfo;
	private float rand;

//流光子弹
	private float curFlashScale;
	private float flashLength;
	public GameObject FlashBulletPrefab;

	private LineRenderer lineRenderer;

//抛物线
	private Vector3 speedV;
	//重力加速度
	public float g = -10f;
	//到目标的时间
	public float curvetime = 2;
	/// <summary>
	/// Elapsed seconds on a parabola in ParacurveMove, or the Slerp parameter on an arc in
	/// DoBounceMove; Init resets it for both.
	/// </summary>
	private float ctimer = 0;
	/// <summary>
	/// Only y is used. It is set to g times the elapsed time each frame, giving the accumulated
	/// fall velocity that is added on top of speedV.
	/// </summary>
	private Vector3 Gravity;
	
	//darttween
	private Vector3[] dartTargetPoses;
	/// <summary>
	/// Index of the next zigzag waypoint in dartTargetPoses, which holds MaxTargetNum points ending
	/// at targetPos.
	/// </summary>
	private int dartTargetIndex = 0;
	private int MaxTargetNum = 4;
	public float dartFlyOffset = 2;
	public GameObject weakPointObj;
	/// <summary>
	/// True while the zigzag bullet pauses at a waypoint for DartWaitTime seconds with its
	/// SphereCollider and weakPointObj switched on; both are off while it moves.
	/// </summary>
	private bool isDartWait = false;
	public float DartWaitTime = 1f;
	private float dartTimer = 0;
	private SphereCollider spCollider;
	//子弹分裂
	public GameObject[] splitObjs;
	/// <summary>
	/// Paired by index with splitObjs: child i spawns at splitPoses[i], so this array needs at
	/// least as many entries.
	/// </summary>
	public Transform[] splitPoses;
	/// <summary>
	/// SplitMove splits once the bullet is within this many units of targetPos.
	/// </summary>
	public float splitDistance = 5f;
	public float splitWaitTime = 2;

//向上移动到高度 FlyY 再向下移动
	private float Timer = 0f;
	/// <summary>
	/// Height that BulletType.升高再直线 climbs before turning. Timer, declared above, counts both
	/// startWaitTime in Update and the climb in GoHightMove.
	/// </summary>
	public float FlyY = 3;
	private float FlyYMaxTime;
	public bool needRot = true;
	/// <summary>
	/// Seconds spent turning toward targetPos after the climb when needRot is set; without needRot
	/// the bullet switches to a straight path at once.
	/// </summary>
	public float FlyWaitTime = 1.5f;
	
	//是否移动
	public bool isPreView = false;
	
	/// <summary>
	/// Layer indices rather than masks; Init shifts them into enemyLayer.
	/// </summary>
	private int obstacleLayer;
	private int groundLayer;
	
	/// <summary>
	/// Set by the ClearBulletEvent listener or ForceClearBullet; Update destroys the bullet
	/// immediately on its next frame.
	/// </summary>
	private bool needClearBullet = false;
	
	public float ignoreDis = 5;
	/// <summary>
	/// Only z is used; FollowTarget and LineTargetMove add it to the bullet's own velocity.
	/// </summary>
	private Vector3 playerMoveSpeed = new Vector3();
	/// <summary>
	/// Bounds of a random multiplier on each ray hit: damage 10 with 0.8 to 1.2 deals 8 to 12
	/// before any crit doubling.
	/// </summary>
	public float damageRangeLow;
	public float damageRangeHigh;
	/// <summary>
	/// Player displacement since the previous frame, added to local monster bullets so they move
	/// along with the player.
	/// </summary>
	private Vector3 playerDeltaMove;
	private Vector3 preplayerPos;
	/// <summary>
	/// When set, Init aims straight at targetPos and the straight paths skip their raycast damage.
	/// </summary>
	public bool isNoDamage = false;
	
	/// <summary>
	/// Reach of the hit ray; the ray starts 2 units behind the bullet, and LineTargetMove adds 2
	/// and LineMove 3 to this length.
	/// </summary>
	public float rayDis = 2;
	
	/// <summary>
	/// Stops OnDisable from handling BulletType.直线销毁 a second time; OnEnable clears it.
	/// </summary>
	private bool isHide = false;
	
	/// <summary>
	/// Sideways distance and direction for BulletType.水平曲线, set before Init. Init turns them into a
	/// constant sideways acceleration in secondMoveDirAdd and resets secondMoveDir to zero for use
	/// as the accumulated sideways velocity.
	/// </summary>
	[HideInInspector]
	public float secondDirDistance;
	[HideInInspector]
	public Vector3 secondMoveDir;
	private Vector3 secondMoveDirAdd;
	private RaycastHit hitInfo;
	
	/// <summary>
	/// Hit points of the bullet itself, reduced by OnBulletHurt.
	/// </summary>
	public float hp;
	private float moveDis;
	
	public Collider boxCollider;

	/// <summary>
	/// Range in degrees for the random roll of the arc plane around the start-to-target axis in
	/// BulletType.曲线.
	/// </summary>
	public Vector2 curveAngleRange;
	private Vector3 tempMoveDir;
	private Vector3 bounceCenter; //圆心
	private Vector3 bounceStart;//起点向量
	private Vector3 bounceEnd;//终点向量
	
	private Vector3 startPos;

	/// <summary>
	/// Point the bullet aims at; set by the init methods and, for local bullets, recomputed each
	/// frame.
	/// </summary>
	[HideInInspector]
	public Vector3 targetPos;
	/// <summary>
	/// Damage of the latest ray hit after the random multiplier, before crit doubling.
	/// </summary>
	private float dddamage;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
		// Caches the transform; DoFlashAttack also assigns self on the copies it spawns.
		self = transform;
		slowInfo = new SlowInfo();
		lineRenderer = null;
		needClearBullet = false;
	}

	/// <summary>
	/// True for bullets started by InitLocal, which track a point fixed relative to the player
	/// instead of a world point.
	/// </summary>
	public bool isLocal = false;

	/// <summary>
	/// Init the bullet aimed at the player with the specified offset.
	/// </summary>
	/// <param name="offset">Offset.</param>
	public void InitLocal (float offset = 0)
	{
		isLocal = true;
		localoffset = offset;
		// Local bullets only ever look for the player.
		enemyLayer = 1 << LayerMask.NameToLayer("Player");

		moveDis = 0;
		target = PlayerControl.Instance.trans;
		// Aim point 2 units above the player plus localoffset along the player's right; the local
		// 直线 path recomputes it every frame.
		targetPos = target.position + target.up * 2 + target.right * localoffset;
		startPos = self.position;
		moveDirect = (targetPos - startPos).normalized;
		self.rotation = Quaternion.LookRotation (targetPos - startPos);
		range = Vector3.Distance (targetPos, startPos);
		
		if (type == BulletType.直线) {

		}
		if (type == BulletType.抛物线) {
			// The horizontal parts cover the gap in curvetime seconds, and vy cancels the fall
			// that ParacurveMove accumulates. For a level target with curvetime 2 and g -10, vy is
			// 10 and the bullet lands after 2 s. Unlike Init, this sets up the parabola at once
			// with the current g.
			speedV = new Vector3((targetPos.x - self.position.x)/curvetime,(targetPos.y - self.position.y)/curvetime - 0.5f*g*curvetime,(targetPos.z - self.position.z)/curvetime);
			Gravity = Vector3.zero;
			ctimer = 0;
		}		
		// Baseline for the per-frame player displacement.
		preplayerPos = PlayerControl.Instance.trans.position;
		idleMoveTimer = 0;
	}


	/// <summary>
	/// Set by Init for parabolas, so InitParaCurveMove runs on the first active frame after
	/// startWaitTime, using the position at that moment.
	/// </summary>
	private bool needInit=false;
	/// <summary>
	/// Initial vertical speed for parabolas. Zero keeps g at -10; any other value makes
	/// InitParaCurveMove solve for g so the arc still lands in curvetime.
	/// </summary>
	public float paraMoveStartUpSpeed = 0;

	/// <summary>
	/// Optional time source; when set, its deltaTime replaces Time.deltaTime in Update and in the
	/// routines that read deltaTime.
	/// </summary>
	public Timeline timeline;
	private float deltaTime;
	/// <summary>
	/// Init the specified targetPos and offset.
	/// </summary>
	/// <param name="targetPos">Target position.</param>
	/// <param name="offset">Offset.</param>
	public void Init (Vector3 targetPos, float offset = 0, MonsterControl _targetMonster = null)
	{
		needInit = false;
		isLocal = false;
		obstacleLayer = LayerMask.NameToLayer("Obstacle");
		groundLayer = LayerMask.NameToLayer("Ground");
		targetMonster = _targetMonster;
		// A monster target is marked, and its first child becomes the homing target used by
		// FollowTarget.
		if(targetMonster != null)
		{
			targetMonster.ShowTargetCross();
			SetTarget(targetMonster.transform.GetChild(0));
		}
		switch (owner) {
			case BulletOwner.玩家:
				enemyLayer = 1 << LayerMask.NameToLayer("Monster") | 1 << obstacleLayer| 1 << groundLayer;
				break;
			case BulletOwner.怪物:
				enemyLayer = 1 << LayerMask.NameToLayer("Player");
				break;
		}

		moveDis = 0;
		this.targetPos = targetPos;

		startPos = self.position;

		// offset degrees are added to the current yaw before moveDirect is read, so offset 10
		// turns the path 10 degrees about the up axis.
		Vector3 offsetV = new Vector3 (self.localEulerAngles.x, self.localEulerAngles.y + offset, self.localEulerAngles.z);

		self.localEulerAngles = offsetV;//projectileTransform.forward
		if (!isNoDamage)
			moveDirect = self.forward;

		else {
			moveDirect = (targetPos - self.position).normalized;
			self.rotation = Quaternion.LookRotation (targetPos - self.position);
			self.transform.localEulerAngles = new Vector3 (self.transform.localEulerAngles.x, self.transform.localEulerAngles.y, 0f);
		}
		
		// Chain links are one-shot: each stretches along z to its target, strikes through
		// DoFlashAttack after 0.1 s and destroys itself after 0.5 s.
		if (type == BulletType.闪电链) {
			// Drops any DoFlashAttack still pending from an earlier Init.
			CancelInvoke("DoFlashAttack");
			// Copies arrive with target already set by DoFlashAttack and measure the full 3D
			// distance; the first link raycasts forward and measures only x and z.
			if (isCopyFlash) {
				flashLength = Vector3.Distance(new Vector3(self.position.x, self.position.y, self.position.z),
					new Vector3(targetPos.x, targetPos.y, targetPos.z));
				curFlashScale = flashLength / FlashSize;
				transform.localScale = new Vector3(0.5f, 0.5f, curFlashScale);
				Invoke("DoFlashAttack", 0.1f);
				Destroy(gameObject, 0.5f);
			} else {
				transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
				target = null;
				if (Physics.Raycast(self.position, self.forward, out hitInfo, range, enemyLayer)) {
					target = hitInfo.transform;
					flashLength = Vector2.Distance(new Vector2(self.position.x, self.position.z),
						new Vector2(target.position.x, target.position.z));
					curFlashScale = flashLength / FlashSize;
					transform.localScale = new Vector3(0.5f, 0.5f, curFlashScale);
					Invoke("DoFlashAttack", 0.1f);
					Destroy(gameObject, 0.5f);
				} else {
					// Nothing in range ahead: the link disappears after 0.5 s without dealing
					// damage.
					Destroy(gameObject, 0.5f);
				}
			}
		}

		if (type == BulletType.直线) {

		}

		// Lasers hit instantly. The beam runs from the bullet to targetPos, every enemy-layer
		// collider within 1 unit of targetPos gets OnHurt, and the object is gone after 0.5 s;
		// FixLaser only flickers the width until then.
		if (type == BulletType.激光) {
			lineRenderer = GetComponentInChildren<LineRenderer>();
			lineRenderer.SetPosition(0, self.position);
			if (exploreEffect != null) {
				GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, targetPos, transform.rotation);
				Destroy(exploreEffectTemp, 0.5f);
			}
			//加上伤害
			Collider[] cols = Physics.OverlapSphere(targetPos, 1f, enemyLayer);
			for (int i = 0; i < cols.Length; i++) {
				cols[i].transform.SendMessageUpwards ("OnHurt", damage, SendMessageOptions.DontRequireReceiver);
			}
			// Outside first-person view the beam end is moved to the muzzle height, so the line is
			// drawn level.
			if (!PlayerControl.Instance.useFirstView) {
				targetPos.y = self.position.y;
			}
			lineRenderer.SetPosition(1, targetPos);
			Destroy(gameObject, 0.5f);
		}

		if (type == BulletType.抛物线) {
			needInit = true;
			Gravity = Vector3.zero;
			ctimer = 0;
		}


		if (type == BulletType.曲折移动) {
			// Builds waypoints at equal fractions of the way to targetPos, shifting x alternately
			// by +dartFlyOffset and -dartFlyOffset. From x 0 to 8 with offset 2, the x values are
			// 4, 2, 8 and 8, the last being targetPos itself.
			dartTargetPoses = new Vector3[MaxTargetNum];
			dartTargetPoses[MaxTargetNum - 1] = targetPos;
			for (int i = 0; i < MaxTargetNum - 1; i++) {
				float xx = self.position.x - (self.position.x - targetPos.x) * (i + 1) / MaxTargetNum;
				xx += i % 2 == 0 ? dartFlyOffset : -dartFlyOffset;
				float yy = self.position.y - (self.position.y - targetPos.y) * (i + 1) / MaxTargetNum;
				float zz = self.position.z - (self.position.z - targetPos.z) * (i + 1) / MaxTargetNum;
				dartTargetPoses[i] = new Vector3(xx, yy, zz);
			}
			dartTargetIndex = 0;
			if (weakPointObj != null)
				weakPointObj.SetActive(false);
			moveDirect = (dartTargetPoses[0] - self.position).normalized;
			isDartWait = false;
			// DartMove toggles this SphereCollider and weakPointObj at each waypoint, so the
			// prefab needs both.
			spCollider = GetComponent<SphereCollider>();
			spCollider.enabled = false;
		}

		if (type == BulletType.升高再直线) {
			// Time to climb FlyY from rest under acceleration -g: FlyY 3 and g -10 give sqrt(0.6),
			// about 0.77 s.
			FlyYMaxTime = Mathf.Sqrt(2 * FlyY / -g);
		}
		
		if (type == BulletType.水平曲线) {
			// Flight time over range; the sideways acceleration 2d/t² makes the sideways shift
			// reach secondDirDistance exactly at range. Range 30 and speed 50 give t of 0.6 s, so
			// d of 5 needs about 27.8 units per second squared.
			float moveTime = range / speed;
			secondMoveDirAdd = 2 * secondDirDistance / (moveTime * moveTime) * secondMoveDir;
			secondMoveDir = Vector3.zero;
		}
		
		// Distance 20 with moveBacPer 0.5 gives a range of 10.
		if (type == BulletType.直线销毁) {
			range = Vector3.Distance (targetPos, transform.position) * moveBacPer;
		}
		
		if (type == BulletType.曲线) {
			// Arc setup. The circle centre starts at the midpoint of start and target and is
			// pushed along a direction rolled by a random angle about the start-to-target axis;
			// the bullet then slerps between the two radius vectors.
			bounceCenter = (targetPos + self.position) * 0.5f;
			float tempAngle = Random.Range(curveAngleRange.x, curveAngleRange.y);
			Vector3 axis = (self.position - targetPos).normalized;

			Vector3 orginalRotateAngle = Vector3.Cross(-PlayerControl.Instance.trans.up, axis);
			float dunParam = Vector3.Dot(-PlayerControl.Instance.trans.up, axis);
			// Asin returns radians, and 57.29578 converts them to degrees. A dot of 0.5 gives 30
			// and then -60 after the shift; a dot of -0.5 gives -30, then 120, then 30.
			float finalDu = Mathf.Asin(dunParam) * 57.29578f;
			if (finalDu < 0f)
				finalDu = 90 - finalDu;
			finalDu -= 90;
			var rot = Quaternion.AngleAxis(finalDu, orginalRotateAngle);
			orginalRotateAngle = rot * -PlayerControl.Instance.trans.up;
			orginalRotateAngle = orginalRotateAngle.normalized;
			rot = Quaternion.AngleAxis(tempAngle, axis);
			orginalRotateAngle = rot * orginalRotateAngle;
			orginalRotateAngle = orginalRotateAngle.normalized;

			Vector3 vector = bounceCenter - self.position;

			// k depends on the squared half-chord and the constant 20. When the push direction is
			// perpendicular to the half-chord and the squared half-chord is 40, k is (40 - 20) /
			// 20 = 1.
			float k = (vector.x * vector.x + vector.y * vector.y + vector.z * vector.z - 20)
				/ (20 - 2 * (vector.x * orginalRotateAngle.x + vector.y * orginalRotateAngle.y + vector.z * orginalRotateAngle.z));
			bounceCenter += orginalRotateAngle * k;

			// Stored relative to the centre because Vector3.Slerp interpolates direction and
			// length about the origin; DoBounceMove adds the centre back.
			bounceStart = self.position - bounceCenter;
			bounceEnd = targetPos - bounceCenter;
			ctimer = 0;
		}
		
		// Clears the player-speed term so a reused bullet does not carry an old value.
		playerMoveSpeed = new Vector3();
		idleMoveTimer = 0;

	}

	/// <summary>
	/// Chooses g so the vertical start speed equals paraMoveStartUpSpeed: with g = 2(dy - v0·T)/T²,
	/// vy = dy/T - g·T/2 reduces to v0. For dy 0, v0 5 and T 2, g is -5 and vy is 5.
	/// </summary>
	private void InitParaCurveMove(){
		if (paraMoveStartUpSpeed == 0) {
			g = -10f;
		} else {
			g = 2 * (targetPos.y - self.position.y - paraMoveStartUpSpeed * curvetime)/(curvetime*curvetime);
		}
		speedV = new Vector3((targetPos.x - self.position.x)/curvetime,
			(targetPos.y - self.position.y)/curvetime - 0.5f*g*curvetime,
			(targetPos.z - self.position.z)/curvetime);
	}

	/// <summary>
	/// Hits target with OnHurt. If jumps remain, it spawns a copy at the target's x and z and this
	/// link's height, facing level toward the first enemy-layer collider within 8 units. The copy
	/// is initialised with one jump fewer, and its Init schedules its own DoFlashAttack, so the
	/// chain runs until FlashHitNum reaches 0 or nothing is in range.
	/// </summary>
	public void DoFlashAttack() {
		if (target != null) {
			target.SendMessageUpwards ("OnHurt", damage, SendMessageOptions.DontRequireReceiver);
			if (exploreEffect != null) {
				GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, target.transform.position, target.transform.rotation);
				Destroy(exploreEffectTemp, 0.6f);
			}

			if (FlashHitNum > 0) {
				Transform otherTarget = null;
				Collider[] cols = Physics.OverlapSphere(target.position, 8, enemyLayer);
				if (cols.Length > 0) {
					otherTarget = cols[0].transform;
					GameObject bulletTemp = (GameObject) GameObject.Instantiate (FlashBulletPrefab);

					bulletTemp.transform.parent = null;
					bulletTemp.transform.position = new Vector3(target.position.x, self.position.y, target.position.z);
					bulletTemp.transform.rotation = Quaternion.LookRotation(new Vector3(otherTarget.position.x - target.position.x,0,otherTarget.position.z - target.position.z));
					Bullet bulletTempScript = bulletTemp.GetComponent<Bullet> ();
					bulletTempScript.self = bulletTemp.transform;
					bulletTempScript.FlashHitNum = FlashHitNum - 1;
					bulletTempScript.isCopyFlash = true;
					bulletTempScript.target = cols[0].transform;
					bulletTempScript.Init(otherTarget.position);
				}
			}
		}
	}

	/// <summary>
	/// Returns this bullet to the spawn pool; FollowTarget calls it on both bullets when a homing
	/// bullet runs into another bullet.
	/// </summary>
	void OnBulletEnter()
	{
		SpawnManager.Instance.AddObjectToPool(this.gameObject);
	}

	/// <summary>
	/// Logs, then destroys outright instead of pooling.
	/// </summary>
	public void OnBulletCollide()
	{
		HowinLog.Log("OnBulletCollide");
		Destroy(gameObject);
	}

	#region unity call functions
	/// <summary>
	/// Reused bullets are re-enabled rather than created, so the travelled distance and the hide
	/// guard reset here; the clear listener is attached only while the bullet is active.
	/// </summary>
	void OnEnable()
	{
		moveDis = 0;
		GameEventDispatcher.addListener("ClearBulletEvent", NeedClearBullet);
		isHide = false;
	}
	
	void OnDisable()
	{
		GameEventDispatcher.removeListener("ClearBulletEvent", NeedClearBullet);
		// For 直线销毁, disabling also deactivates the GameObject once; isHide keeps this from
		// repeating.
		if(type == BulletType.直线销毁 && !isHide)
		{
			isHide = true;
			gameObject.SetActive(false);
		}
	}


	/// <summary>
	/// Only raises the flag; Update does the removal.
	/// </summary>
	void NeedClearBullet(object sender, GameEvent evt)
	{
		needClearBullet = true;
	}
	
	public void ForceClearBullet()
	{
		needClearBullet = true;
	}

	/// <summary>
	/// Updates the move.
	/// </summary>
	public void Update ()
	{
		if (timeline != null)
			deltaTime = timeline.deltaTime;
		else
			deltaTime = Time.deltaTime;
		// Clear requests and level completion remove the bullet at once, before any movement this
		// frame.
		if (needClearBullet || Master.GameState == GameState.LevelComplete)
		{
			DestroyImmediate(gameObject);
			return;
		}

		if (isPreView || Master.GameState == GameState.Running) {
			// Timer keeps counting in GoHightMove after the wait, so for that type it measures the
			// climb as well.
			if (Timer < startWaitTime) {
				Timer += deltaTime;
			} else {
				

				if (needInit) {

					switch(type){
					case BulletType.抛物线:
						InitParaCurveMove ();
						break;
					}

					needInit = false;
				}

				switch (type) {
				case BulletType.水平曲线:
					// Only monster bullets move on this path; a player-owned 水平曲线 bullet stays
					// where it is.
					if (owner == BulletOwner.怪物) {
						moveDis += speed * deltaTime;
						if (moveDis > range) {
							// secondMoveDir grows every frame below, so after the first frame it
							// is still zero only when secondMoveDirAdd is zero, that is, when no
							// sideways curve was requested; only then does the player take damage.
							if (secondMoveDir == Vector3.zero) {
								if (!PlayerControl.Instance.attackCtrl.isShield) {
									GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
								}
							}
							Destroy(gameObject);
						}
						secondMoveDir += secondMoveDirAdd * deltaTime;
						tempMoveDir = (moveDirect * speed + secondMoveDir) * deltaTime;
						self.forward = tempMoveDir.normalized;
						self.Translate(tempMoveDir, Space.World);
					}
					break;
				case BulletType.直线:
					if (owner == BulletOwner.怪物) {
						// Local bullets chase a point fixed to the player. They first take on the
						// player's motion since the last frame, then close in at speed, and hit
						// once the squared distance drops below 1.
						if (isLocal) {
							playerDeltaMove = PlayerControl.Instance.trans.position - preplayerPos;
							preplayerPos = PlayerControl.Instance.trans.position;
							targetPos = target.position + target.up * 2 + target.right * localoffset;
							self.position += playerDeltaMove;
							self.position = Vector3.MoveTowards(self.position,targetPos, speed * deltaTime);
							self.forward = (targetPos - self.position).normalized;			
							if ((self.position - targetPos).sqrMagnitude < 1) {
								// Only the centre shot with localoffset 0 deals damage; offset
								// shots just vanish on arrival.
								if (localoffset == 0) {
									if (!PlayerControl.Instance.attackCtrl.isShield) {
										GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
									}
								}
								Destroy(gameObject);
							}
						} else {
							// Non-local monster bullets fly along forward for range units, then
							// deal damage on arrival unless secondMoveDir was set or the shield is
							// up.
							moveDis += speed * deltaTime;
							if (moveDis > range) {
								if (secondMoveDir == Vector3.zero) {
									if (!PlayerControl.Instance.attackCtrl.isShield) {
										GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
									}
								}
								Destroy(gameObject);
							}
							self.Translate(self.forward * speed * deltaTime, Space.World);
						}
					} else {
						LineMove ();
					}
					break;
				case BulletType.直线销毁:
					LineDestroy();
					break;
				case BulletType.跟踪导弹:
					FollowTarget ();
					break;
				case BulletType.闪电链:
					FixFlashChain ();
					break;
				case BulletType.激光:
					FixLaser();
					break;
				case BulletType.曲折移动:
					DartMove();
					break;
				case BulletType.分裂:
					SplitMove();
					break;
				case BulletType.升高再直线:
					GoHightMove();
					break;
				case BulletType.曲线:
					DoBounceMove();
					break;
				case BulletType.抛物线:
					ParacurveMove();
					break;
				}
			}
		}
	}

	//圆弧
	private void DoBounceMove()
	{		
		// ctimer grows by speed per second and Slerp clamps it at 1, so the arc takes 1/speed
		// seconds: speed 2 reaches the target in 0.5 s, where the 0.1-unit check fires.
		ctimer += deltaTime*speed;
		self.position = Vector3.Slerp(bounceStart, bounceEnd, ctimer);
		self.position += bounceCenter;
		if(Vector3.Distance(self.position,targetPos) < 0.1f)
		{
			if (!PlayerControl.Instance.attackCtrl.isShield) {
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
			}
			if (exploreEffect != null)
			{
				GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, transform.position, transform.rotation );
				Destroy(exploreEffectTemp, 0.5f);
			}
			Destroy(gameObject);
			return;
		}
	}
	
	

	// 升高再直线
	void GoHightMove() {
		// After the climb the bullet turns toward targetPos for FlyWaitTime seconds, then becomes
		// a 直线 bullet and re-runs Init, which takes moveDirect from its new forward.
		if (Timer >= FlyYMaxTime) {
			if (needRot && Timer <= FlyYMaxTime + FlyWaitTime) {
				Timer += Time.deltaTime;
				self.rotation = Quaternion.Lerp(self.rotation, Quaternion.LookRotation(targetPos - self.position), Time.deltaTime * 3);
			} else {
				Timer = 0f;
				type = BulletType.直线;
				Init(targetPos);
			}
		} else {
			// This frame's step equals 0.5·(-g)·((Timer+dt)² - Timer²), so the total climb after t
			// seconds is 0.5·(-g)·t², reaching FlyY at FlyYMaxTime.
			float s = 0.5f * -g * (Time.deltaTime * (2 * Timer + Time.deltaTime));
			Timer += Time.deltaTime;
			self.Translate(0, s, 0);
		}
	}

	//子弹分裂
	void SplitMove() {
		self.Translate (moveDirect * speed * Time.deltaTime, Space.World);
		// Children are spawned as monster 直线 bullets aimed at targetPos and delayed by
		// splitWaitTime, and the parent is destroyed in the same frame.
		if (Vector3.Distance (targetPos, self.position) <= splitDistance) {
			for (int i = 0; i < splitObjs.Length; i++) {
				GameObject bulletTemp = (GameObject)  Instantiate (splitObjs[i]);
				bulletTemp.transform.position = splitPoses[i].position;
				Bullet bulletTempScript = bulletTemp.GetComponent<Bullet> ();
				bulletTempScript.type = BulletType.直线;
				bulletTempScript.owner = BulletOwner.怪物;

				bulletTempScript.startWaitTime = splitWaitTime;
				bulletTempScript.Init(targetPos);
			}
			Destroy(gameObject);
		}
	}
	
	//曲折移动
	void DartMove() {
		// Arrival at targetPos is checked before moving, so within 1 unit the player is damaged,
		// including after the final waypoint.
		if (Vector3.Distance(self.position, targetPos) < 1f) {
			if (!PlayerControl.Instance.attackCtrl.isShield) {
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
			}
			Destroy(gameObject);
		} else if (! isDartWait) {
			self.Translate(moveDirect * speed * Time.deltaTime, Space.World);
			// Reaching a waypoint starts a pause and points moveDirect at the next one. After the
			// last waypoint the index equals the array length, and only the arrival check above
			// ends the flight.
			if (Vector3.Distance(self.position, dartTargetPoses[dartTargetIndex]) < 1f) {
				isDartWait = true;
				spCollider.enabled = true;
				weakPointObj.SetActive(true);
				dartTimer = 0;
				
				dartTargetIndex ++;
				if (dartTargetIndex < dartTargetPoses.Length)
					moveDirect = (dartTargetPoses[dartTargetIndex] - self.position).normalized;

			}
		} else {
			dartTimer += Time.deltaTime;
			if (dartTimer > DartWaitTime) {
				isDartWait = false;
				spCollider.enabled = false;
				weakPointObj.SetActive(false);
			}
		}
	}
	
	void ParacurveMove () {
		// Position integrates speedV plus the accumulated fall velocity g·t. Once ctimer reaches
		// curvetime the bullet is near targetPos and explodes on the player, whatever the actual
		// distance.
		ctimer += deltaTime;
		Gravity.y = g * ctimer;
		transform.position += speedV * deltaTime;
		transform.position += Gravity * deltaTime;
		// Local parabolas also shift with the player, so they land relative to a moving player.
		if (isLocal) {
			playerDeltaMove = PlayerControl.Instance.trans.position - preplayerPos;
			transform.position += playerDeltaMove;
			preplayerPos = PlayerControl.Instance.trans.position;
		}
		if (ctimer >= curvetime)
		{
			if (!PlayerControl.Instance.attackCtrl.isShield) {
				GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(damage,true));
			}
			if (exploreEffect != null)
			{
				GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, transform.position, transform.rotation );
				Destroy(exploreEffectTemp, 0.5f);
			}
			Destroy(gameObject);
			return;
		}
	}
	
	private float randLaserWidth;
	void FixLaser () {
		if (lineRenderer != null) {
			randLaserWidth = Random.Range(0.7f, 1f);
			lineRenderer.SetWidth(randLaserWidth, randLaserWidth);
		}
	}
	
	/// <summary>
	/// Keeps a chain link stretched and turned toward a moving target each frame, measuring only x
	/// and z.
	/// </summary>
	void FixFlashChain () {
		if (target != null) {
			flashLength = Vector2.Distance(new Vector2(self.position.x, self.position.z),
			                               new Vector2(target.position.x, target.position.z));
			curFlashScale = flashLength/FlashSize;
			transform.localScale = new Vector3(0.5f, 0.5f, curFlashScale);
			transform.rotation = Quaternion.LookRotation(new Vector3(target.position.x - self.position.x,0,target.position.z - self.position.z));
		}
	}
	
	/// <summary>
	/// Straight flight for bullets without a homing target. Speed is idle and then accelerating,
	/// and each step adds GameControl's player speed along world z. The ray starts 2 units behind
	/// the bullet and ignores the Trigger and Player layers.
	/// </summary>
	void LineTargetMove() {
		moveDis += speed * deltaTime;
		idleMoveTimer += deltaTime;
		if (idleMoveTimer <= idleTime) {
			speed = idleSpeed;
		} else if (speed < lineMaxSpeed) {
			speed += deltaTime * lineAccSpeed;
		}
		// Past range the bullet goes back to a pool: the preview controller's in preview,
		// otherwise SpawnManager's.
		if (moveDis > range) {
			if (isPreView) {
				if (MechPreViewController.instance != null) {
					MechPreViewController.instance.AddObjectToPool(this.gameObject);
				} else {
					Destroy(gameObject);
				}
			} else {
				SpawnManager.Instance.AddObjectToPool(this.gameObject);
			}
		} else {
			playerMoveSpeed.z = GameControl.Instance.PlayerMoveSpeed;
			self.Translate((moveDirect * speed + playerMoveSpeed) * deltaTime, Space.World);

			if (!isNoDamage && !isPreView) {
				if (Physics.Raycast(self.position - self.forward * 2, self.forward, out hitInfo, rayDis + 2, enemyLayer)) {
					if (hitInfo.transform.gameObject.layer != LayerMask.NameToLayer("Trigger") && hitInfo.transform.gameObject.layer != LayerMask.NameToLayer("Player")) {
					//伤害
						dddamage = damage * Random.Range(damageRangeLow, damageRangeHigh);
						rand = Random.Range(0, 100);
						// A crit doubles the rolled damage for both the message and the number
						// shown.
						if (rand < critChance) {
							hitInfo.transform.SendMessageUpwards ("OnBulletHurt", dddamage * 2, SendMessageOptions.DontRequireReceiver);
							if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer("Monster") && LTUIInterface.instance != null) {
								LTUIInterface.instance.ShowBulletDamage((int)(dddamage * 2), hitInfo.point, true);	
							}
						} else {
							hitInfo.transform.SendMessageUpwards ("OnBulletHurt", dddamage, SendMessageOptions.DontRequireReceiver);
							if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer("Monster") && LTUIInterface.instance != null) {
								LTUIInterface.instance.ShowBulletDamage((int)dddamage, hitInfo.point);
							}
						}
						//眩晕
						rand = Random.Range(0, 100);
						if (rand < stunChance) {
							hitInfo.transform.SendMessageUpwards ("OnStun", 2.0f, SendMessageOptions.DontRequireReceiver);
						}
						//特效
						if (exploreEffect != null) {
							GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, hitInfo.point, hitInfo.transform.rotation);
							ParticleSystem[] exploreChilds = exploreEffectTemp.GetComponentsInChildren<ParticleSystem>();
							for (int i = 0; i < exploreChilds.Length; i++) {
								// startRotation is in radians, so the particles turn to match the
								// bullet's yaw.
								exploreChilds [i].startRotation = self.transform.localEulerAngles.y * Mathf.Deg2Rad;
							}
							Destroy(exploreEffectTemp, 0.6f);
						} else {
							// Without its own effect, the struck object is asked to show a hurt
							// effect at the hit point.
							hitInfo.transform.SendMessageUpwards ("ShowHurtSpecialEffect", hitInfo.point, SendMessageOptions.DontRequireReceiver);
						}
						//爆炸伤害
						if (bulletBombDamage > 0 && bulletBombRange > 0) {
							Collider[] cols = Physics.OverlapSphere(self.position, bulletBombRange, enemyLayer);
							for (int i = 0; i < cols.Length; i++) {
								cols[i].transform.SendMessageUpwards ("OnHurt", bulletBombDamage, SendMessageOptions.DontRequireReceiver);
							}
						}
						//穿透
						rand = Random.Range(0, 100);
						// On a pass roll the bullet keeps flying and can hit again on later
						// frames; otherwise it is pooled, or destroyed when there is no
						// SpawnManager.
						if (rand < passChance) {
						} else {
							//被挡住
							if (SpawnManager.Instance == null) {
								Destroy(gameObject);
							} else {
								SpawnManager.Instance.AddObjectToPool(gameObject);
							}
						}
	
						//减速
						if (slowInfo.slowTime > 0) {
							hitInfo.transform.SendMessageUpwards ("OnSlow", slowInfo, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}

		}
	}

	/// <summary>
	/// Same hit handling as LineTargetMove, but at constant speed, with no player-speed term in the
	/// step and a ray reaching rayDis + 3.
	/// </summary>
	void LineMove() {
		moveDis += speed * deltaTime;
		if (moveDis > range) {
			if (isPreView) {
				if (MechPreViewController.instance != null) {
					MechPreViewController.instance.AddObjectToPool(this.gameObject);
				} else {
					Destroy(gameObject);
				}
			} else {
				SpawnManager.Instance.AddObjectToPool(this.gameObject);
			}
		} else {
			playerMoveSpeed.z = PlayerControl.Instance.currentSpeed;
			self.Translate(moveDirect * speed * deltaTime, Space.World);
			if (!isNoDamage && !isPreView) {
				if (Physics.Raycast(self.position - self.forward * 2, self.forward, out hitInfo, rayDis + 3, enemyLayer)) {
					if (hitInfo.transform.gameObject.layer != LayerMask.NameToLayer("Trigger") && hitInfo.transform.gameObject.layer != LayerMask.NameToLayer("Player")) {
					//伤害
						dddamage = damage * Random.Range(damageRangeLow, damageRangeHigh);
						rand = Random.Range(0, 100);
						if (rand < critChance) {
							hitInfo.transform.SendMessageUpwards ("OnBulletHurt", dddamage * 2, SendMessageOptions.DontRequireReceiver);
							if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer("Monster") && LTUIInterface.instance != null) {
								LTUIInterface.instance.ShowBulletDamage((int)(dddamage * 2), hitInfo.point, true);	
							}
						} else {
							hitInfo.transform.SendMessageUpwards ("OnBulletHurt", dddamage, SendMessageOptions.DontRequireReceiver);
							if (hitInfo.transform.gameObject.layer == LayerMask.NameToLayer("Monster") && LTUIInterface.instance != null) {
								LTUIInterface.instance.ShowBulletDamage((int)dddamage, hitInfo.point);
							}
						}
						//眩晕
						rand = Random.Range(0, 100);
						if (rand < stunChance) {
							hitInfo.transform.SendMessageUpwards ("OnStun", 2.0f, SendMessageOptions.DontRequireReceiver);
						}
						//特效
						if (exploreEffect != null) {
							GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, hitInfo.point, hitInfo.transform.rotation);
							ParticleSystem[] exploreChilds = exploreEffectTemp.GetComponentsInChildren<ParticleSystem>();
							for (int i = 0; i < exploreChilds.Length; i++) {
								exploreChilds [i].startRotation = self.transform.localEulerAngles.y * Mathf.Deg2Rad;
							}
							Destroy(exploreEffectTemp, 0.6f);
						} else {
							hitInfo.transform.SendMessageUpwards ("ShowHurtSpecialEffect", hitInfo.point, SendMessageOptions.DontRequireReceiver);
						}
						//爆炸伤害
						if (bulletBombDamage > 0 && bulletBombRange > 0) {
							Collider[] cols = Physics.OverlapSphere(self.position, bulletBombRange, enemyLayer);
							for (int i = 0; i < cols.Length; i++) {
								cols[i].transform.SendMessageUpwards ("OnHurt", bulletBombDamage, SendMessageOptions.DontRequireReceiver);
							}
						}
						//穿透
						rand = Random.Range(0, 100);
						if (rand < passChance) {
						} else {
							//被挡住
							if (SpawnManager.Instance == null) {
								Destroy(gameObject);
							} else 
								SpawnManager.Instance.AddObjectToPool(gameObject);
						}
						//减速
						if (slowInfo.slowTime > 0) {
							hitInfo.transform.SendMessageUpwards ("OnSlow", slowInfo, SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}
	
	public void SetTarget(Transform trans)
	{
		target = trans;
	}

	/// <summary>
	/// Moves along its own local z and keeps its local rotation at identity, so its path is
	/// relative to any parent transform; once moveDis reaches range it returns to the pool.
	/// </summary>
	void LineDestroy() {
		playerMoveSpeed.z = PlayerControl.Instance.currentSpeed;
		targetPos += playerMoveSpeed * deltaTime;
		moveDis += speed * deltaTime;
		self.localPosition += speed * deltaTime * new Vector3(0, 0, 1);
		self.localRotation = Quaternion.identity;
		if (moveDis >= range) {
			SpawnManager.Instance.AddObjectToPool(this.gameObject);
		}
	}

	void FollowTarget() {

		// A short ray ahead with no layer mask: if it meets another Bullet, both go back to the
		// pool.
		if (Physics.Raycast (transform.position, transform.forward, out hitInfo, 1.5f)) {
			GameObject go = hitInfo.collider.gameObject;
			Bullet bullet = go.GetComponent<Bullet> ();
			if (bullet != null) {
				bullet.OnBulletEnter();
				OnBulletEnter();
			}
		}
		if (target != null) {
			// Squared distance, compared with followPathDis and destroyDis.
			float dis = (target.position - self.position).sqrMagnitude;
			idleMoveTimer += deltaTime;
			if (idleMoveTimer <= idleTime) {
				speed = idleSpeed;
			} else if (speed < lineMaxSpeed) {
				speed += deltaTime * lineAccSpeed;
			}

			if (dis > followPathDis) {
				turnSpeed += deltaTime * turnSpeedAcc;
				Quaternion rot = Quaternion.LookRotation(new Vector3(target.position.x, target.position.y, target.position.z) - self.position);
				// Only the yaw of the look rotation is kept, so the missile steers in the
				// horizontal plane; the growing turnSpeed tightens the turn over time.
				self.rotation = Quaternion.Slerp(self.rotation, Quaternion.Euler(0.0f, rot.eulerAngles.y, 0.0f), deltaTime * turnSpeed);
				self.position += (self.forward * speed + playerMoveSpeed) * deltaTime;
			} else {
				if (dis > destroyDis) {
					moveDirect = (target.position - self.position).normalized;
					self.Translate((moveDirect * speed + playerMoveSpeed) * deltaTime, Space.World);
				} else {
					// The hit is always shown in the UI with the crit flag set.
					target.SendMessageUpwards ("OnBulletHurt", damage, SendMessageOptions.DontRequireReceiver);
					LTUIInterface.instance.ShowBulletDamage((int)damage, target.position, true);	
					if (exploreEffect != null) {
						Instantiate(exploreEffect, target.position, target.rotation);
					}
					Destroy(gameObject);
				}
			}
		} else {
			// Without a target the missile flies as a straight, accelerating bullet.
			LineTargetMove();
		}
	}
	#endregion
	
	/// <summary>
	/// Copies mech level stats, speed included. slowPercent is stored as 100 minus the configured
	/// value, so a configured 30 is kept as 70.
	/// </summary>
	public void SetAddAttri(MechLevelPropertyConfig mechProCfg)
	{
		damage = mechProCfg.bulletDamage;
		bulletBombDamage = mechProCfg.bulletBombDamage;
		bulletBombRange = mechProCfg.bulletBombRange;
		stunChance = mechProCfg.stunChance;
		critChance = mechProCfg.critChance;
		passChance = mechProCfg.passChance;
		slowInfo.slowTime = mechProCfg.slowTime;
		slowInfo.slowPercent = 100 - mechProCfg.slowPercent;
		speed = mechProCfg.moveSpeed;
	}
	
	/// <summary>
	/// Same as the mech overload, but leaves speed unchanged.
	/// </summary>
	public void SetAddAttri(BulletLevelPropertyConfig roleBulletProCfg)
	{
		damage = roleBulletProCfg.bulletDamage;
		bulletBombDamage =  roleBulletProCfg.bulletBombDamage;
		bulletBombRange = roleBulletProCfg.bulletBombRange;
		stunChance = roleBulletProCfg.stunChance;
		critChance = roleBulletProCfg.critChance;
		passChance = roleBulletProCfg.passChance;
		slowInfo.slowTime = roleBulletProCfg.slowTime;
		slowInfo.slowPercent = 100 - roleBulletProCfg.slowPercent;
	}
	
	/// <summary>
	/// Lets the bullet be shot down: once hp falls to zero or below, it plays its explosion and is
	/// destroyed.
	/// </summary>
	public void OnBulletHurt(float damage)
	{
		hp -= damage;
		if (hp <= 0)
		{
			if (exploreEffect != null)
			{
				GameObject exploreEffectTemp = (GameObject) Instantiate(exploreEffect, transform.position, transform.rotation);
				Destroy(exploreEffectTemp, 0.5f);
			}
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Sideways offset along the player's right, set by InitLocal and used every frame by the local
	/// 直线 path.
	/// </summary>
	private float localoffset;
}
