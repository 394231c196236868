/*
 * Runs the player's attacks: a forward raycast that reacts to obstacles, a timed shield, missiles,
 * bombs, freezing, pushing and screen-wide skills. The area effects all work the same way:
 * Physics.OverlapSphere on the Obstacle and/or Monster layers, then SendMessage to each hit
 * collider's parent, one collider per frame inside a coroutine. LateUpdate does the per-frame work
 * only while Master.GameState is Running. Awake fills the static Instance, the layer masks and
 * playerControl, which the raycasts and LateUpdate depend on.
 */
using UnityEngine;
using System.Collections;

public class PlayerAttackCtrl : MonoBehaviour {
	public GameObject HPBarPrefab;

	//fireCross start ..... End
	public Transform fireCross;
	public Transform loadingCross;

	/// <summary>
	/// Assigned in Awake, so if several instances exist, the last one to wake wins.
	/// </summary>
	public static PlayerAttackCtrl Instance;

	#region Weapon process
	public int driverId = 1;

	//playerattack bullet object HUD
	private GameObject hpBar;
	[HideInInspector]
	public Transform self;

	#endregion
	/// <summary>
	/// Single-bit masks built in Awake, so raycasts only test the Obstacle or Ground layer.
	/// </summary>
	int obstacleLayerMask;
	public bool showRayLine = false;
	public GameObject clearAroundParticle;
	public float clearAroundRange = 6f;

	[HideInInspector]
	public PlayerControl playerControl;
	[HideInInspector]
	public MonsterGeneratorManager monsterGenManager;

	#region DefenceSence monsterGenerator
	public DefenseTowerCtrl defenseTowerCtrl;
	#endregion

	#region SuperShield
	//是否开启了护盾
	public bool isShield = false;
	//无敌护盾的持续时间
	public float shieldDuration = 10f;
	//护盾的对象
	public GameObject shieldObject;
	#endregion

	#region SuperMissile
	//导弹的预设
	public GameObject missilePrefab;
	//保存触碰点
	RaycastHit hit;
	//地面碰撞Layer
	int groundLayer;
	#endregion

	#region SuperBomb
	public GameObject superBombPrefab;//超级炸弹的预设
	#endregion

	public bool isEnableWeapon = false;

	public int AttackAnimID = 0;

	/// <summary>
	/// Minimum (x) and maximum (y) push distance; PushAroundMonster picks a random float between
	/// them for each call.
	/// </summary>
	public Vector2 pushAwayRange = new Vector2(3f, 6f);

	public GameObject beatParticle;

	public GameObject frozenBombPrefab;//冰冻炸弹

	public GameObject[] roleSkillEffects;
	public GameObject[] mechSkillEffects;

	public float shakeTime = 0.3f;
	public float shakeIntensity = 0.8f;

	private ObstacleComponent obsComp;
	/// <summary>
	/// Remembers the last obstacle that triggered, so an obstacle that stays in the ray for many
	/// frames fires only once; a different obstacle replaces it.
	/// </summary>
	private ObstacleComponent preObsComp;

	public void Awake()
	{
		Instance = this;

		self = transform;
		
		obstacleLayerMask = 1 << LayerMask.NameToLayer("Obstacle");
		groundLayer = 1 << LayerMask.NameToLayer("Ground");

		playerControl = GetComponent<PlayerControl>();
	}

	public bool isDebug = false;

	public float rayDis = 5f;

	public bool isShowSummonBtn = false;

	public float IptvClearRange = 100;
	/// <summary>
	/// Returns early when already paused, so repeated calls don't re-show the button; pausing also
	/// stops LateUpdate's work because it requires Running.
	/// </summary>
	public void ShowSummonButton()
	{
		if (Master.GameState == GameState.Pause)
			return;
		Master.GameState = GameState.Pause;
		PlayerControl.Instance.currentSpeed = 0;
		if (LTUIInterface.instance != null)
			LTUIInterface.instance.ShowDriverButton();
		isShowSummonBtn = true;
	}

	/// <summary>
	/// Init runs on every enable, which disables the weapon and hides the shield object each time
	/// the component is re-enabled.
	/// </summary>
	public void OnEnable()
	{
		Init();
	}

	public void Init()
	{
		isEnableWeapon = false;

		if (shieldObject != null)
			shieldObject.SetActive(false);
	}

	/// <summary>
	/// The particle is attached at the model's local origin so it follows the player, and is
	/// removed after 2 seconds.
	/// </summary>
	public void CreateBeatParticle()
	{
		if (beatParticle != null)
		{
			GameObject go = (GameObject)Instantiate(beatParticle);
			go.transform.parent = playerControl.playerModelCtrl.transform;
			go.transform.localPosition = Vector3.zero;
			Destroy(go, 2f);
		}
	}

	public void EnableWeapon(BulletEmitter bulletEmitter)
	{ 
		int maxBullet;
		
		maxBullet = 1;

		isEnableWeapon = true;
	}
	/// <summary>
	/// Spawns are cleaned before the monster generator and tower are initialised, and the player's
	/// speed is zeroed so the runner stops for the defense battle.
	/// </summary>
	public void StartSingleManBattle()
	{
		Master.SetGameMode(GameMode.Defense);
		
		if(SpawnManager.Instance!=null)
		SpawnManager.Instance.Clean();
		
		CameraFollow.Instance.SetCompleteAnimID(1);
		PlayerControl.Instance.currentSpeed = 0;
		if(LTUIInterface.instance!=null)
			LTUIInterface.instance.ChangeTowerUIModel();
		
		isEnableWeapon = true;
		Master.canPause = true;

		//////////////////////////
		/////生成宝物和怪兽///////

		PlayerControl.Instance.attackCtrl.monsterGenManager.Init(null, null);
		if(defenseTowerCtrl != null)
		{
			defenseTowerCtrl.Init();
		}
		SkillManager.Instance.canUseSkill = true;
	}

	void LateUpdate()
	{
		if (Master.GameState == GameState.Running)
		{
			// 被击飞的过程中不允许使用技能。
			if (playerControl.character != null)
			{
				// This early return also skips UpdateShield and the IPTV input, so shield time
				// doesn't advance while the character rolls.
				if (playerControl.character.isRoll)
					return;
			}

			////////////////////////////////////////////
			/// 判断是否进入战斗，必须先判断此条件，否则无法进入firecross游戏
			if(!playerControl.isShootMode && (PlayerControl.Instance.character == null || !PlayerControl.Instance.character.isRide))
			{
				UpdateAttackInRuning();
			}
			//超级护盾
			if(isShield)
			{
				UpdateShield();
			}
			#region iptv
			if(DataController.IsIPTV)
			{
				// Any of the four arrow keys triggers a wide clear plus direct boss damage in the
				// same frame.
				if(Input.GetKeyDown(KeyCode.UpArrow)||Input.GetKeyDown(KeyCode.LeftArrow)||Input.GetKeyDown(KeyCode.RightArrow)||Input.GetKeyDown(KeyCode.DownArrow))//当4个按钮中有任何一个按钮被按下a
				{
					// Each press of an arrow key starts a new clear coroutine and spawns a
					// particle.
					IptvClearAroundMonster();
					
					if(MonsterManager.Instance!=null){
						for(int i=0;i<MonsterManager.Instance.monsters.Count;i++){
							if(MonsterManager.Instance.monsters[i].isBoss){
								// A boss that is showing weak points loses them instead of taking
								// damage on this press.
								if( MonsterManager.Instance.monsters[i].isShowWeakPoint){
									//bugfix, boss出现弱点时摇杆攻击移除弱点
									MonsterManager.Instance.monsters[i].IptvDestroyAllWeakPoint();
								}else{
									// The boss takes 3 damage on each press of an arrow key.
									MonsterManager.Instance.monsters[i].OnBulletHurt(3);//大约点3次。因为摇杆攻击伤害太低。
								}
							}
						}
					}
				}	
			}
			#endregion
		}
	}

	public void UpdateAttackInRuning()
	{
		if (showRayLine)
			Debug.DrawRay(self.position, self.forward * rayDis, Color.yellow);
		// The ray starts half a unit above the pivot and reaches rayDis units (default 5).
		if (Physics.Raycast(self.position + self.up * 0.5f, self.forward, out hit, rayDis, obstacleLayerMask))
		{
			ObstacleComponent comp = hit.transform.GetComponent<ObstacleComponent>();
			// Colliders on child objects fall back to the parent's component; this line assumes a
			// parent exists when the collider's own object has none.
			if (comp == null)
				comp = hit.transform.parent.GetComponent<ObstacleComponent>();
			if (comp != null && preObsComp != comp)
			{
				preObsComp = comp;
				if (comp.triggerResult == TriggerResult.碰撞击飞)
				{
					CameraFollow.Instance.ShakeCamera(shakeTime, shakeIntensity);
					// Integer Random.Range excludes the maximum, so the result is 1 or 2.
					AttackAnimID = Random.Range(1, 3);
					GameEventDispatcher.dispatcherEvent(this, new CharacterHitEvent(playerControl));
				}
			}
		}
	}

	#region HP Bar UI
	public GameObject GetHpBar()
	{
		// Each call creates a new bar and overwrites hpBar; the caller gets the instance and is
		// responsible for it.
		hpBar = (GameObject)Instantiate(HPBarPrefab);
		return hpBar;
	}
	#endregion
	#region attack
	[ContextMenu("iptv清除范围敌人")]
	public void IptvClearAroundMonster()
	{
		ClearAroundMonster(IptvClearRange);
		if(this.clearAroundParticle!=null)
			Instantiate(this.clearAroundParticle,self.position,Quaternion.identity);
	}
	public void ClearAroundMonster()
	{
		ClearAroundMonster(clearAroundRange);
		if(this.clearAroundParticle!=null)
			Instantiate(this.clearAroundParticle,self.position,Quaternion.identity);
	}
	public void ClearAroundMonster(float range)
	{
		StartCoroutine(BombAround(range));
	}
	/// <summary>
	/// Sends 100000 damage through OnBulletHurt to each collider's parent; colliders without a
	/// parent are skipped, and a monster with several colliders gets one message per collider.
	/// </summary>
	IEnumerator BombAround(float range)
	{
		Collider[]	cols = Physics.OverlapSphere(self.position,range,1 << LayerMask.NameToLayer("Obstacle")
		                             | 1 << LayerMask.NameToLayer("Monster"));
		for (int i = 0; i < cols.Length; i++)
		{
			Transform parentTransform;
			parentTransform = cols[i].transform.parent;
			if (parentTransform != null)
				parentTransform.SendMessage("OnBulletHurt",100000,SendMessageOptions.DontRequireReceiver);
			// Waits one frame per collider, so 30 colliders take about 30 frames to process.
			yield return 1;
		}
	}
	public void PushAroundMonster()
	{
		// The radius is fixed at 4 units; only the push distance is random.
		StartCoroutine(PushAround(4f, Random.Range(pushAwayRange.x, pushAwayRange.y)));
	}
	IEnumerator PushAround(float range,float pushDis)
	{
		Collider[] cols = Physics.OverlapSphere(self.position, range, 1 << LayerMask.NameToLayer("Monster"));
		for (int i = 0; i < cols.Length; i++)
		{
			Transform parentTransform;
			parentTransform = cols[i].transform.parent;
			if (parentTransform != null)
				parentTransform.SendMessage("OnPushAway", pushDis, SendMessageOptions.DontRequireReceiver);
			yield return 1;
		}
	}
	#endregion
	#region superShield

	public void UseSuperShield()
	{
		isShield = true;
		// Resetting the timer means using the shield again restarts the full duration.
		shiledTime = 0;
		if(shieldObject != null)
			shieldObject.SetActive(true);
	}
	float shiledTime = 0f;
	void UpdateShield()
	{
		shiledTime += Time.deltaTime;
		// With shieldDuration 10, the shield turns off on the first frame where the accumulated
		// time goes past 10 seconds.
		if(shiledTime > shieldDuration)
		{
			isShield = false;
			if(shieldObject != null)
				shieldObject.SetActive(false);
		}
	}
	#endregion
	#region superMissile
	public void UseMissile(Vector3 screenPosition)
	{
		// Needs a camera tagged MainCamera; only ground hits within 200 units spawn a missile.
		Ray ray = Camera.main.ScreenPointToRay(screenPosition);
		DefenseMissile missile;
		
		if(Physics.Raycast(ray,out hit,200,groundLayer)){
			if (missilePrefab)
			{
				missile = missilePrefab.GetComponent<DefenseMissile> ();
				if (missile != null) {
					// The spawn height comes from the DefenseMissile component on the prefab
					// itself, read before instantiating.
					Instantiate (missilePrefab, hit.point + Vector3.up * missile.height, missilePrefab.transform.rotation);
				}
			}
			else{
				HowinLog.Log("请在 PlayerAttack 中添加导弹预制体！");
			}
		}
		else{
			HowinLog.Log("导弹发射点不在地面范围内！");
		}
	}

	public void UseMissileWithWorldPos(Vector3 worldPosition)
	{
		if(missilePrefab)
		{
			DefenseMissile missile = missilePrefab.GetComponent<DefenseMissile>();
			if(missile != null)
			{
				// Y is forced to 0, so the height is measured from world zero, not from the given
				// point's height.
				Instantiate(missilePrefab, (new Vector3(worldPosition.x,0,worldPosition.z)) + Vector3.up * missile.height, missilePrefab.transform.rotation);
			}
		}else{
			HowinLog.Log("请在 PlayerAttack 中添加导弹预制体！");
		}
	}
	#endregion

	#region superBomb
	public void UseSuperBomb()
	{
		StartCoroutine(SuperBomb());
	}

	IEnumerator SuperBomb()
	{
		if(superBombPrefab != null)
		{
			//在屏幕中间产生个炸弹
			Ray ray = Camera.main.ScreenPointToRay(new Vector3(Screen.width*0.5f,Screen.height*0.5f,0));
			if(Physics.Raycast(ray,out hit,Mathf.Infinity,groundLayer))
			{
				GameObject go = (GameObject)Instantiate(superBombPrefab,hit.point, Quaternion.identity);
				Destroy(go,2f);
			}
		}
		// The clear starts 0.5 seconds later, whether or not the prefab exists or the ground was
		// hit.
		yield return new WaitForSeconds(0.5f);
		// A 10000-unit radius covers effectively the whole level.
		ClearAroundMonster(10000f);
		if(MusicManager.instance!=null)
			MusicManager.instance.PlayBombBoom();
		CameraFollow.Instance.ShakeCamera();
	}
	#endregion

	#region FrozenBomb

	public void UseFrozenBomb()
	{
		StartCoroutine(FrozenBomb());	
	}
	public float FrozenTime = 5f;
	IEnumerator FrozenBomb()
	{
		if(frozenBombPrefab!=null)
		{
			// Spawned at the prefab's own position and rotation; the freeze starts in the same
			// frame.
			GameObject go = Instantiate(frozenBombPrefab) as GameObject;
		}
		FrozenAroundMonster();
		if(MusicManager.instance!=null)
			MusicManager.instance.PlayBombBoom();
		CameraFollow.Instance.ShakeCamera();
		yield return null;
	}
	void FrozenAroundMonster()
	{
		StartCoroutine(FrozenAround());
	}
	
	IEnumerator FrozenAround()
	{
		// The 2000-unit radius reaches every obstacle and monster in practice; each parent
		// receives FrozenTime seconds through OnFrozen.
		Collider[]	cols = Physics.OverlapSphere(self.position,
		                                      2000f,
		                                       1 << LayerMask.NameToLayer("Obstacle")
		                                       | 1 << LayerMask.NameToLayer("Monster"));
		for (int i = 0; i < cols.Length; i++)
		{
			Transform parentTransform;
			parentTransform = cols[i].transform.parent;
			if (parentTransform != null) {
				parentTransform.SendMessage("OnFrozen",FrozenTime,SendMessageOptions.DontRequireReceiver);
			}
			yield return 1;
		}
	}
	#endregion

	#region superSkill 必杀技
    /// <summary>
    /// 机甲技能
    /// </summary>
    /// <param name="damage">技能伤害</param>
    public void UseMechSkill(float damage)
    {
        // Makes the character invincible for 2 seconds before the screen attack begins.
        PlayerControl.Instance.character.healthy.SetInvincible(2.0f);
        StartCoroutine(ScreenAttack(damage, false));
    }

	IEnumerator ScreenAttack(float damage,bool isRole)
	{
        // The current role index selects the effect, so each effect array needs at least index+1
        // entries or the indexing throws.
        int index = GameDataManager.getCurrentRoleIndex();

        if (isRole)
        {
            if (roleSkillEffects[index] != null)
            {
                GameObject go = Instantiate(roleSkillEffects[index]) as GameObject;
            }
        }
        else
        {
            if (mechSkillEffects[index] != null)
            {
                GameObject go = Instantiate(mechSkillEffects[index]) as GameObject;
            }
        }

        Collider[] cols = Physics.OverlapSphere(self.position, 2000f, 1 << LayerMask.NameToLayer("Obstacle")
        | 1 << LayerMask.NameToLayer("Monster"));

        for (int i = 0; i < cols.Length; i++)
		{
			Transform parentTransform;
			parentTransform = cols[i].transform.parent;
			if (parentTransform != null) {
				// Damage goes through OnSpecialHurt rather than OnBulletHurt, so receivers can
				// treat skill damage separately.
				parentTransform.SendMessage("OnSpecialHurt",damage,SendMessageOptions.DontRequireReceiver);
			}
			yield return 1;
		}
	}
	/// <summary>
	/// 角色技能
	/// </summary>
	/// <param name="damage">技能伤害</param>
	public void UseRoleSkill( float damage)
	{
		// Same flow as UseMechSkill, but uses roleSkillEffects for the visual.
		PlayerControl.Instance.character.healthy.SetInvincible(2.0f);
        StartCoroutine(ScreenAttack(damage, true));
	}
    #endregion
}
