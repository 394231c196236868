/*
 * Runs a boss encounter as a per-frame state machine held in `stats`. The boss waits until the
 * player is within showDis, plays an entrance, and closes to NormalDistance. It then picks an
 * attack every few seconds and moves to that attack's distance before triggering it. Movement is
 * handed to BossGolzaMoveCtrl as a target distance each frame, and animation events call the
 * public On... methods to start and end attacks. Attacks 1 and 2 put cross markers on attack
 * points, and destroying all of them hurts the boss. Attack 3 throws stones. At deadHealth the
 * game pauses and a victory CG plays.
 */
using UnityEngine;
using System.Collections;

public class BossGolzaCtrl : MonoBehaviour
{
	/// <summary>
	/// Update runs a different set of per-frame steps for each value; 死亡 and 停止 run none.
	/// </summary>
	public enum BossGolzaStats
	{
		初始,
		出场,
		靠近,
		移动,
		攻击准备,
        释放技能,
        近身攻击,
        投掷石块,
		受伤,
		死亡,
		停止,
	}
	public Transform bossModel;
	public float showDis = 50;//出现距离
	public float normalSpeed = 20;
	public float adjustSpeed = 0.1f;
	public float NormalDistance = 20;//默认水平距离
	/// <summary>
	/// Target distances for the attack states; StartAttackPrepare copies one of them into
	/// MoveDistance while preparing.
	/// </summary>
	public float CastSkillDistance = 20;
	public float HurtDistance = 30;
	public float AttackDistance = 10;
	public float ThrowStoneDistance = 10;

	public int tutorialAttackID = 1;
	public int tutorialAPCorssID = 1;

	/// <summary>
	/// Maximum health, copied into health when the boss appears and used as the denominator for the
	/// health bar and the attack-band percentage.
	/// </summary>
	public float Health;
	/// <summary>
	/// Floor at which the boss counts as dead; point-break damage clamps to it and UpdateHealth
	/// treats reaching it as death.
	/// </summary>
	public float deadHealth;

	//boss击败获胜结束视频
	public GameObject[] FinishedCGPrefab;
	public GameObject APCrossPrefab;
	public GameObject StonePrefab;
	public BossGolzaStats stats;
	public int completeCameraAnimID;

	private bool isMove = true;
	private float MoveDistance = 15f;//当前team水平距离
	/// <summary>
	/// While true, attacks use tutorialAttackID and tutorialAPCorssID instead of the health bands;
	/// the first successful point break clears it.
	/// </summary>
	private bool isShowTutorial = false;

	public float shakeCamInterval = 2f;
	public float shakeCamIntensity = 0.2f;
	public float shakeCamLength = 0.2f;



	private Transform self;
	private Transform[] attckPoints;
    private Transform playerTrans;
	private Animator bossAnim;
	private BossGolzaAttackPointCtrl attackPointCtrl;
	private CharacterControl characterCtrl;
	private BossGolzaMoveCtrl moveCtrl;
	public AudioClip showAudio;
	public AudioClip hurtAudio;
	/// <summary>
	/// Accumulates time between camera shakes; reset each time a shake fires.
	/// </summary>
	private float shakeCamTimer = 0;
	private GameObject[] attackCrossObjs;
    private AttackPointData attackPointData;
	public GameObject castSkillEffect;
	public Transform castSkillEffectTR;
    private GameObject castSkillEffectObj;
	/// <summary>
	/// CastSkillTime is the limit, replaced by attackPointData.duration for each attack;
	/// castSkillTime is the elapsed counter, advanced only while isCastSkill is true.
	/// </summary>
	private float CastSkillTime = 3f;
	private float castSkillTime = 0f;
    /// <summary>
    /// attackPointNum is set before the markers spawn, so points destroyed mid-spawn are still
    /// counted against the full total.
    /// </summary>
    private int attackPointNum = 0;
    private int destroyPointNum = 0;
    private bool isCastSkill = false;

    private float speed;
	public float attackPrepareTime = 4f;
	private float attackTimer = 0;
	private float curDistance = 0;

	public Transform laserTR;
	public GameObject laserPrefab;
    private BossGolzaStoneCtrl[] stoneCtrls;
    public float stoneMinHeight = 4f;
    public float stoneMaxHeight = 6f;
    /// <summary>
    /// Stone totals for the current throw; OnStoneDestroy compares them to end the attack early.
    /// </summary>
    private float stoneNum = 0;
    private float destroyStoneNum = 0;


	private float health;
	/// <summary>
	/// Values 1, 2 and 3 select the 释放技能, 近身攻击 and 投掷石块 states in CheckAttack and are also sent to
	/// the animator.
	/// </summary>
	public int AttackID = 0;
	/// <summary>
	/// Paired by index with AttackConfigs, whose entries are comma-separated attack IDs;
	/// AttackConfigs needs one entry per threshold, or one entry when HealthPercent is empty.
	/// </summary>
	public int[] HealthPercent;
	public string[] AttackConfigs;

	/// <summary>
	/// Resets to 初始 and hides the model with the move controller disabled, so the boss neither
	/// moves nor shows until CheckShow fires. The tutorial is on only in level mode, on level 2,
	/// with the UI present.
	/// </summary>
	public void OnEnable()
	{
        self = transform;
		stats = BossGolzaStats.初始;
		characterCtrl = GetComponent<CharacterControl>();
		bossAnim = bossModel.GetComponent<Animator>();
		attackPointCtrl = GetComponent<BossGolzaAttackPointCtrl>();
        moveCtrl = GetComponent<BossGolzaMoveCtrl>();
        moveCtrl.enabled = false;
		bossModel.gameObject.SetActive(false);
        bossAnim.speed = 1f;

		GetComponent<Character>().isReverse = true;

		GameEventDispatcher.addListener("CHARACTER_DIE_EVT", OnCharacterDie);

		if (GameControl.Instance.isLevelMode && LevelModelManager.Instance.levelID == 2 && LTUIInterface.instance != null)
		{
			isShowTutorial = true;
		}
		else
		{
			isShowTutorial = false;
		}
	}

	public void OnDestroy()
	{
		GameEventDispatcher.removeListener("CHARACTER_DIE_EVT", OnCharacterDie);
	}

	/// <summary>
	/// Nothing runs unless the game state is Running, so the pause set in OnBossDead freezes this
	/// machine.
	/// </summary>
	public void Update()
	{
		if (Master.GameState != GameState.Running)
			return;

		switch (stats)
		{
			case BossGolzaStats.初始:
				   CheckShow();
				break;
			case BossGolzaStats.出场:
				UpdateShowAnim();
				break;
			case BossGolzaStats.靠近:
				    MoveToPlayer();
				break;
			case BossGolzaStats.移动:
				    // In Defense mode the player is told to run back on every frame spent in 移动.
				    if (Master.gameMode == GameMode.Defense)
				    {
						PlayerControl.Instance.RunBackAndFreeShoot();
				    }

                    UpdateMove(NormalDistance);
				UpdateHealth();
                CheckAttackPrepare();
				break;
			case BossGolzaStats.攻击准备:
                    UpdateMove(MoveDistance);
				UpdateHealth();
                CheckAttack();
				break;
			case BossGolzaStats.近身攻击:
                    UpdateMove(AttackDistance);
                UpdateSkillCastTime();
				UpdateHealth();
				break;
			case BossGolzaStats.释放技能:
                    UpdateMove(CastSkillDistance);
                UpdateSkillCastTime();
				UpdateHealth();
				break;
            case BossGolzaStats.投掷石块:
                    UpdateMove(ThrowStoneDistance);
                UpdateStones();
				UpdateHealth();
				break;
			case BossGolzaStats.受伤:
                    UpdateMove(HurtDistance);
				break;
			case BossGolzaStats.死亡:
				break;
		}
	}

	/// <summary>
	/// Called only through UpdateMove, so shakes happen only in moving states; with interval 2 a
	/// shake fires roughly every 2 seconds.
	/// </summary>
	private void UpdateShakeCamera()
	{
		shakeCamTimer += Time.deltaTime;
		if (shakeCamTimer > shakeCamInterval)
		{
			shakeCamTimer = 0;
			CameraFollow.Instance.ShakeCamera(shakeCamLength, shakeCamIntensity);
		}
	}

	/// <summary>
	/// The first call only caches the player transform; the range test starts on the next frame.
	/// Squared distances skip the square root: showDis 50 compares against 2500.
	/// </summary>
	private void CheckShow()
	{
		if (playerTrans == null)
			playerTrans = PlayerControl.Instance.transform;
		else if ((self.position - playerTrans.position).sqrMagnitude < showDis * showDis)
		{
			stats = BossGolzaStats.出场;
			bossModel.gameObject.SetActive(true);

			health = Health;
		}
	}

	/// <summary>
	/// Uses straight-line distance; with NormalDistance 20, any distance between 18 and 22
	/// exclusive switches to 移动.
	/// </summary>
	private void MoveToPlayer()
	{
		if (Mathf.Abs(NormalDistance - AxesDistance(playerTrans, self)) < 2f)
		{
			stats = BossGolzaStats.移动;
			if (!PlayerControl.Instance.character.isRunBack)
			{
				PlayerControl.Instance.RunBackAndFreeShoot();
			}
		}
	}

    /// <summary>
    /// Coroutine started from OnAttackAnimStart. It disables the SphereCollider while markers are
    /// up, and HideAttackPointCross or GetHurtAfterAttackPointDestroyed re-enables it.
    /// tutorialAPCorssID is used as a 1-based index.
    /// </summary>
    IEnumerator ShowAttackPointCross()
    {
		GetComponent<SphereCollider>().enabled = false;

		if(isShowTutorial)
		{
			attackPointData = attackPointCtrl.AttackPointTRs[tutorialAPCorssID-1];

			LTUIInterface.instance.ShowBossGuidUI();
		}
		else
		{
			attackPointData = attackPointCtrl.GetAttackPointDataByAttackID(AttackID);
		}


		attckPoints = attackPointData.trans;


        destroyPointNum = 0;
        attackPointNum = attckPoints.Length;
        attackCrossObjs = new GameObject[attckPoints.Length];

		for(int i=0; i<attckPoints.Length; i++)
		{
            GameObject obj = Instantiate(APCrossPrefab) as GameObject;
            obj.transform.parent = attckPoints[i];
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            attackCrossObjs[i] = obj;

			// The wait follows every marker, including the last, so the countdown starts one gap
			// after the final marker appears.
			yield return new WaitForSeconds(attackPointCtrl.attackPointShowGapTime);
        }

        castSkillTime = 0f;
        CastSkillTime = attackPointData.duration;
        isCastSkill = true;
	}

	#region 受伤
	/// <summary>
	/// Hurt fires only when the count equals the total exactly, so extra calls after that never
	/// trigger it again.
	/// </summary>
	public void OnAttackPointDestroy()
    {
        destroyPointNum++;

        if (destroyPointNum == attackPointNum)
        {
            GetHurtAfterAttackPointDestroyed();
        }
    }

    /// <summary>
    /// Markers are destroyed after 0.1 s and the array is dropped. This runs on skill timeout and
    /// at the end of attack 2.
    /// </summary>
    public void HideAttackPointCross()
    {
        for (int i = 0; i < attackCrossObjs.Length; i++)
        {
            Destroy(attackCrossObjs[i], 0.1f);
		}
        attackCrossObjs = null;

		GetComponent<SphereCollider>().enabled = true;

		if(isShowTutorial)
		{
			LTUIInterface.instance.CloseBossGuidUI();
		}
	}


	/// <summary>
	/// Waits until animator layer 0 leaves states tagged Start and the player's weapon is enabled.
	/// isInit snaps the move controller to NormalDistance so it does not ease in from zero.
	/// </summary>
	private void UpdateShowAnim()
	{
		if (!bossAnim.GetCurrentAnimatorStateInfo(0).IsTag("Start"))
		{
			if (PlayerControl.Instance.attackCtrl.isEnableWeapon)
			{
				stats = BossGolzaStats.靠近;
				moveCtrl.enabled = true;
                moveCtrl.SetDistance(NormalDistance, true);
			}
		}
	}

    /// <summary>
    /// Animation event. ID 3 throws stones only when AttackID is also 3; every other ID shows
    /// markers. ID 1 adds the cast effect, and ID 2 slows the animator to the point duration.
    /// </summary>
    public void OnAttackAnimStart(int attackId = 1)
    {
        if (AttackID == attackId && attackId == 3)
        {
            ThrowStones();
        }
        else
        {
            if (attackId == 1) CreateCastSkillEffect();
            StartCoroutine("ShowAttackPointCross");

            if (attackId == 2) SlowTime();
        }
	}

	/// <summary>
	/// Shared end of every attack: it stops the countdown and returns to 移动. The stone paths also
	/// call it, and attack 2 additionally clears markers and restores animator speed.
	/// </summary>
	public void OnAttackAnimEnd()
	{
		isCastSkill = false;
		castSkillTime = 0f;

		stats = BossGolzaStats.移动;

        if (AttackID == 2)
        {
            HideAttackPointCross();
            RecoverTime();
        }
	}

    private void CreateCastSkillEffect()
    {
        // Parented with its local transform reset so the effect follows the boss. CreateLaser or a
        // point-break hurt destroys it.
        castSkillEffectObj = Instantiate(castSkillEffect, castSkillEffectTR.position, castSkillEffectTR.rotation) as GameObject;

        castSkillEffectObj.transform.parent = castSkillEffectTR;
        castSkillEffectObj.transform.localPosition = Vector3.zero;
        castSkillEffectObj.transform.localRotation = Quaternion.identity;
        castSkillEffectObj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// If the points survive past CastSkillTime, the markers are removed and CastSkillTrigger
    /// fires. With duration 3, this happens on the first frame after 3 seconds.
    /// </summary>
    private void UpdateSkillCastTime()
    {
        if (isCastSkill)
        {
            castSkillTime += Time.deltaTime;
            if (castSkillTime > CastSkillTime)
            {
                HideAttackPointCross();
                bossAnim.SetTrigger("CastSkillTrigger");

                isCastSkill = false;
                castSkillTime = 0f;
            }
        }
    }

	//攻击点全部被打掉后boss收到伤害
	private void GetHurtAfterAttackPointDestroyed()
	{
		isCastSkill = false;
		castSkillTime = 0f;

        if (castSkillEffectObj != null) Destroy(castSkillEffectObj);

		bossAnim.SetTrigger("HurtTrigger");

		stats = BossGolzaStats.受伤;

        // Clamps so health never falls below deadHealth: health 30, damage 50 and deadHealth 10
        // give 10. 受伤 does not run UpdateHealth, so death is acted on only after OnHurtAnimEnd.
        if (health - attackPointData.damage < deadHealth)
        {
            health = deadHealth;
        }
        else
        {
            health -= attackPointData.damage;
        }

		if(LTUIInterface.instance != null)
		LTUIInterface.instance.UpdateBossBlood(health, Health);
        GetComponent<SphereCollider>().enabled = true;

        // Undoes SlowTime in case the break happened during attack 2.
        RecoverTime();

        if(isShowTutorial)
        {
			LTUIInterface.instance.CloseBossGuidUI();
			isShowTutorial = false;
        }
	}

	/// <summary>
	/// Animation event; returning to 移动 resumes UpdateHealth and attack timing.
	/// </summary>
	public void OnHurtAnimEnd()
	{
		stats = BossGolzaStats.移动;
	}

    #endregion

    #region 移动

    /// <summary>
    /// Only sets the target; BossGolzaMoveCtrl eases toward it each frame.
    /// </summary>
    private void UpdateMove(float distance, float multi = 1f)
	{
        moveCtrl.SetDistance(distance);

		UpdateShakeCamera();
	}

	/// <summary>
	/// Full 3D distance, unlike the forward-axis projection the move controller keeps.
	/// </summary>
	private float AxesDistance(Transform player, Transform self)
	{
        return (player.position - self.position).magnitude;
	}

    #endregion

    #region 攻击

    /// <summary>
    /// Random.Range with ints excludes the upper bound and gives 1 to 4, so a roar replaces an
    /// attack one time in four. The timer resets either way.
    /// </summary>
    private void CheckAttackPrepare()
	{
		attackTimer += Time.deltaTime;
		if (attackTimer > attackPrepareTime)
		{
			int randomValue = Random.Range(1, 5);
			if (randomValue == 1)
			{
				PlayRoar();
			}
			else
			{
				StartAttackPrepare();
			}

			attackTimer = 0f;
		}
	}

	/// <summary>
	/// Fires once the distance is within 1 of MoveDistance: with 10 that means between 9 and 11.
	/// The trigger and the AttackID parameter go to the animator together.
	/// </summary>
	private void CheckAttack()
	{
		curDistance = Mathf.Abs(MoveDistance - AxesDistance(playerTrans, self));
		if (curDistance < 1f)
		{
			bossAnim.SetTrigger("AttackTrigger");
			bossAnim.SetInteger("AttackID", AttackID);
			switch (AttackID)
			{
				case 1:
					stats = BossGolzaStats.释放技能;
                    Debug.Log("释放技能");
                    break;
				case 2:
					stats = BossGolzaStats.近身攻击;
                    Debug.Log("近身攻击");
                    break;
                case 3:
                    stats = BossGolzaStats.投掷石块;
                    Debug.Log("投掷石块");
                    break;
			}
		}
	}

	/// <summary>
	/// Animation event. While 受伤, only attack 1 still spawns the laser, and the player is hurt for
	/// 1 only outside 受伤. The cast effect is destroyed either way.
	/// </summary>
	public void CreateLaser()
	{
        if (stats == BossGolzaStats.受伤 && AttackID != 1)
        {
            return;
        }

		GameObject laser = Instantiate(laserPrefab, laserTR.transform.position, laserTR.transform.rotation) as GameObject;
        laser.transform.parent = laserTR;
        laser.transform.localPosition = Vector3.zero;
        laser.transform.localRotation = Quaternion.identity;
        laser.transform.localScale = Vector3.one;

        Destroy(castSkillEffectObj);

		if (stats != BossGolzaStats.受伤)
		{
			GameEventDispatcher.dispatcherEvent(this, new CharacterGetHurtEvent(1f, true));
		}
	}

    /// <summary>
    /// Spawns three stones at the boss and starts the countdown at once, using the duration of the
    /// point data for AttackID.
    /// </summary>
    private void ThrowStones()
    {
        attackPointData = attackPointCtrl.GetAttackPointDataByAttackID(AttackID);
        destroyStoneNum = 0f;
        stoneCtrls = new BossGolzaStoneCtrl[3];
        stoneNum = stoneCtrls.Length;

        for (int i = 0; i < 3; i++)
        {
            GameObject obj = Instantiate(StonePrefab, self.position, self.rotation) as GameObject;
            BossGolzaStoneCtrl stoneCtrl = obj.GetComponent<BossGolzaStoneCtrl>();
			// (i-1)*2 spreads the stones to x offsets -2, 0 and 2 at a random height and z offset
			// 5; each reports its destruction through OnStoneDestroy.
			stoneCtrl.Init(new Vector3((i-1) * 2, Random.Range(stoneMinHeight,stoneMaxHeight), 5), OnStoneDestroy);
            stoneCtrls[i] = stoneCtrl;
        }

        isCastSkill = true;
        castSkillTime = 0f;
        CastSkillTime = attackPointData.duration;
    }

    /// <summary>
    /// Destroying all three stones before the timeout ends the attack early.
    /// </summary>
    private void OnStoneDestroy()
    {
        destroyStoneNum++;

        if (destroyStoneNum == stoneNum)
        {
            stoneCtrls = null;
            OnAttackAnimEnd();
        }
    }

    /// <summary>
    /// On timeout every remaining stone attacks the player with 1, then the attack ends. Unity's
    /// overloaded null check skips stones whose objects were destroyed.
    /// </summary>
    private void UpdateStones()
    {
        if (isCastSkill)
        {
            castSkillTime += Time.deltaTime;
            if (castSkillTime > CastSkillTime)
            {
                for (int i = 0; i < stoneCtrls.Length; i++)
                {
                    if (stoneCtrls[i] != null) stoneCtrls[i].AttackPlayer(1);
                }

                stoneCtrls = null;
                OnAttackAnimEnd();
            }
        }
    }

    #endregion

    #region 死亡
    /// <summary>
    /// Pauses the game, which stops Update, and hands the camera a completion animation. The CG
    /// prefab is picked by the current role index, and it calls OnVictoryCGEnd when done.
    /// </summary>
    private void OnBossDead()
	{
		Master.GameState = GameState.Pause;

		//关闭镜头跟随
		CameraFollow.Instance.SetCompleteAnimID(completeCameraAnimID);

		int currentRoleIndex = GameDataManager.getCurrentRoleIndex();
		if (FinishedCGPrefab != null && currentRoleIndex < FinishedCGPrefab.Length)
		{
			GameObject CGObj = GameObject.Instantiate(FinishedCGPrefab[currentRoleIndex]);
			LevelCGCtrl ctrl = CGObj.GetComponent<BossGolzaCGCtrl>();
			ctrl.Play(OnVictoryCGEnd);
		}
		else
			Debug.LogError("生成结束CG动画出错！ FinishedCGPrefab : " + FinishedCGPrefab + " RoleID : " + currentRoleIndex);
	}

	/// <summary>
	/// Only in level mode: resumes the game, adds the daily-completion and boss-kill counters, and
	/// destroys leftover stones and the boss.
	/// </summary>
	private void OnVictoryCGEnd()
	{
		if (GameControl.Instance.isLevelMode)
		{
			Master.GameState = GameState.Running;
			LevelModelManager.Instance.showFinishCGAnim = false;
			GameDataManager.addVal(G_DataType.TodayCompleteNum, 1);
			GameDataManager.addVal(G_DataType.killedBossNum, 1);

            if (stoneCtrls != null)
            {
                for (int i = 0; i < stoneCtrls.Length; i++)
                {
                    if (stoneCtrls[i] != null && stoneCtrls[i].gameObject != null) Destroy(stoneCtrls[i].gameObject);
                }
            }

			Destroy(gameObject);
		}
	}
    #endregion

	#region 更新血量
	/// <summary>
	/// Refreshes the health bar every frame. OnBossDead runs before the state becomes 死亡, which
	/// stops later frames from repeating it.
	/// </summary>
	private void UpdateHealth()
	{
		if (LTUIInterface.instance != null)
			LTUIInterface.instance.UpdateBossBlood(health, Health);
		
		if (health <= deadHealth)
		{
            health = deadHealth;
			OnBossDead();
			stats = BossGolzaStats.死亡;
		}
	}

    /// <summary>
    /// Damage entry point, ignored once dead. It clamps at 0, and the deadHealth test happens on
    /// the next UpdateHealth.
    /// </summary>
    public void OnHurt(float damage)
	{
        if (stats == BossGolzaStats.死亡)
        {
            return;
        }

		health -= damage;
        if (health <= 0)
        {
            health = 0;
        }
	}
	#endregion

	#region AttackPrepare——释放技能(1)、近身攻击(2)、投掷石块(3)

	private void PlayRoar()
	{
		bossAnim.SetTrigger("RoarTrigger");
	}

	/// <summary>
	/// IDs outside 1 to 3 leave MoveDistance at its previous value.
	/// </summary>
	private void StartAttackPrepare()
	{
		AttackID = GetAttackIDByHealthPercent();

		stats = BossGolzaStats.攻击准备;

		switch (AttackID)
		{
			case 1:
				MoveDistance = CastSkillDistance;
				break;
			case 2:
				MoveDistance = AttackDistance;
				break;
			case 3:
				MoveDistance = ThrowStoneDistance;
				break;

		}
	}

	private int GetAttackIDByHealthPercent()
	{
		if (isShowTutorial)
		{
			return tutorialAttackID;       //前期教学
		}
		else
		{
			// HealthPercent is scanned in order, and the first threshold below curPercent wins. With
			// {70,30} and curPercent 50, band is 1. When none is exceeded, band is the last (lowest).
			float curPercent = health / Health * 100;

			int band = Mathf.Max(0, HealthPercent.Length - 1);

			//根据血量概率确定攻击列表
			for (var i = 0; i < HealthPercent.Length; i++)
			{
				if (curPercent > HealthPercent[i])
				{
					band = i;
					break;
				}
			}
            // Random.Range with ints gives each listed entry equal odds, so "1,1,3" picks attack 1
            // two times in three.
            string[] attackIds = AttackConfigs[band].Split(',');
            //随机确定攻击列表中的攻击方式
			int attackId = int.Parse(attackIds[Random.Range(0,attackIds.Length)]);
			return attackId;
		}
	}

	/// <summary>
	/// Closes the tutorial guide only when the dying character is the player.
	/// </summary>
	public void OnCharacterDie(object obj, GameEvent gameEvent)
	{
		if (obj as CharacterControl == PlayerControl.Instance)
		{
			if(isShowTutorial)
			{
				LTUIInterface.instance.CloseBossGuidUI();
			}
		}
	}

	//减速BOSS动作， 攻击点显示时间等于当前攻击动作时间
	public void SlowTime()
	{
		// Duration 4 gives speed 0.25, so a 1-second clip stretches to 4 seconds, matching the
		// marker countdown.
		bossAnim.speed = (1/attackPointData.duration);
	}


	/// <summary>
	/// Called at the end of attack 2 and after a point-break hurt.
	/// </summary>
	public void RecoverTime()
	{
		bossAnim.speed = 1f;
	}


	#endregion
}
