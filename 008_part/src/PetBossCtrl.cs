/*
 * Drives a boss that runs ahead of the player along the road track, switches lanes and cycles
 * through timed states: entrance, idle float, attack preparation, attack, hurt and death. Attacks
 * come from curArrayConfig, which is picked from orderConfig by the boss's remaining health
 * fraction; curAttackIndex steps through its entries after each skill or obstacle. Damage from
 * balls, card skills, forced death and the accelerated-charge event all passes through OnHurt,
 * which updates the UI bar and can start the death sequence: explosions, a reward, deactivation
 * and destruction. A killing blow can trigger SlowTime, which lowers Time.timeScale and later
 * restores it along with player input. OnEnable resets health and the attack config, and Init must
 * run after it, because Update reads curArrayConfig and the position recorded there.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Class【宠物BOSS】处理:出场,闪避,随机技能,受伤,死亡,
/// </summary>
public class PetBossCtrl : MonsterControl
{

    public float modelScale = 10f;
    public float attackMoveSpeed = 5f;//攻击前的移动速度
    /// <summary>
    /// Health floor treated as death: OnHurt ignores hits once curHealth is at or below it and
    /// clamps curHealth to this value when a hit crosses it.
    /// </summary>
    public float deadHealth = 100;//死亡的血量阈值

    public float obstacleDistance = 2f;//障碍物放置的位置距离
    /// <summary>
    /// Added to the event's accTime in OnCharacterHitAcc, so a negative value makes AccHurtBoss
    /// fire earlier; with accTime 0.5 the call comes after 0.3 s.
    /// </summary>
    public float hitParShowTime = -0.2f;//角色击中Boss时涟漪的延迟显示时间
    public float showAnimTime = 3f;//出场动画显示时间
    public float showParAnimTime = 3f;//出场特效显示时间
    public float CreateObstacleDelyTime = 0.5f;//生成障碍物延迟selfDelTime
    public float BossDeadDelyTime = 0.5f;//Boss死亡动画延时before camera
    public float SkillDelyTime = 0.5f;//技能障碍延迟
    #region 各动作的时间
    public float skillAnimTime = 4f;//技能动作持续时间
    public float hurtAnimTime = 1f;//受伤持续时间
    public float createObstacleAnimTime = 1f;//放置障碍动作持续时间
    #endregion
    /// <summary>
    /// Used by SlowTime, which lowers timeScale by deltaTime times slowTimeSpeed each frame while
    /// timeScale is still at or above this value.
    /// </summary>
    public float slowTimeScale = 0.3f;
    public float slowTimeDuration = 1f;
    public float slowTimeSpeed = 1f;
    /// <summary>
    /// Damage applied by each accepted OnSkillHurt call.
    /// </summary>
    public float roleSkillDamage = 2000f;
    /// <summary>
    /// Seconds the hurt shader flash (_ShaderType 1) lasts before RecoverHurtMat switches it back.
    /// </summary>
    public float hurtParTime = 0.3f;
    public Animator animator;
    public Transform petModelPar;
    public Vector3 original;

    private PetBossStatus stats;
    /// <summary>
    /// Forward gap to the player that Move eases curDistance toward.
    /// </summary>
    public float normalDistance;
    public GameObject skillPrefab;
    private Transform mainCamTrans;
    public GameObject deadRewardPre;
    /// <summary>
    /// Copied from the current config entry by GetAttackID: DoAttack treats 1 as a skill, 2 as
    /// melee and 3 as an obstacle.
    /// </summary>
    int AttackID;
    //每次调用切换攻击的就加加
    private int curAttackIndex = 0;
    /// <summary>
    /// Set in Awake, so the most recently awakened boss is the one reached through it.
    /// </summary>
    public static PetBossCtrl Instance;
    public BossHPBar hpBar;
    public float slowTimeDelay;
    public GameObject parAni;
    public SkinnedMeshRenderer petMesh;
    public Material normalMat;
    public Material hurtMat;
    /// <summary>
    /// Health-fraction bands; ChangeOrderConfig uses the first band that contains the current
    /// fraction.
    /// </summary>
    public PetObstacleOrderConfig[] orderConfig;
    private PetObstacleArryConfig curArrayConfig;
    /// <summary>
    /// Lane that CheakPetPos slides the model toward. ChoiceSkillPos changes it, and
    /// CheckIsRoleHurt returns it to 中道.
    /// </summary>
    private RoadPos petPos = RoadPos.中道;
    private bool isChoicePos = false;
    public bool isPlaySlow = false;
    private RoadPos hurtPos;
    /// <summary>
    /// Skill chosen by ChoiceSkillPos; it is also sent to the animator as ObstacleId and used to
    /// fetch the skill prefab.
    /// </summary>
    private int createSkillId = 1;
    public GameObject[] accHitReward;
    //通关爆炸
    public GameObject DeadBombEffectPrefab;
    public int DeadBombEffectCount;
    public float shakeInten = 0.3f;
    public float shakeLength = 0.8f;
    public float accHitRewardDis = 0f;

    public ChangeCameraAttri hitCameraAttri;
    private ChangeCameraAttri preCameraAttri;
    public float DeadBombDelayTime = 0f;
    public float DeadBombContinueTime = 2f;
    public float DeadBombRange = 3f;

    private bool isAlphaAdd = false;
    private float curAlpha = 0f;
    private float alphaTimer = 0f;
    public GameObject PetBossObtacleMgrObj;//临时
    public float petPosOffset = 4f;

    private bool isForward = true;
    /// <summary>
    /// One-shot latch so each entry into 释放技能 or 制造障碍 spawns its prefab only once; CastSkill and
    /// ChangeObstacleState clear it.
    /// </summary>
    private bool isDispatchHurt = false;
    /// <summary>
    /// Seconds into 释放技能 before the skill prefab spawns. It must stay below skillAnimTime, because
    /// the state's timer resets when it returns to idle.
    /// </summary>
    public float skillHurtTime = 1.5f;
    /// <summary>
    /// Set once the death animation is nearly finished, which stops Move; Init clears it.
    /// </summary>
    private bool DontMove = false;
    private int lastConfigIndex = 0;
    private int attackPointNum;
    private GameObject[] attackCrossObjs;
    private float time;
    private Vector3 start;
    public bool useAccCameraChange;
    private float targetX;
    private Vector3 loaclPos;
    /// <summary>
    /// Lets HideAfterDeadBomb restore timeScale and input if the object is deactivated mid slow
    /// motion, since deactivation stops its coroutines.
    /// </summary>
    private bool isSlowTimeRunning = false;

    private void Awake()
    {
        Instance = this;
        // Paired with the removal in OnDestroy so the static dispatcher never calls back into a
        // destroyed boss.
        GameEventDispatcher.addListener("CHARACTER_HIT_ACC_EVT", OnCharacterHitAcc);
        if (PetBossObtacleMgrObj != null)
        {
            Instantiate(PetBossObtacleMgrObj);//临时
        }
    }

    private void OnDestroy()
    {
        GameEventDispatcher.removeListener("CHARACTER_HIT_ACC_EVT", OnCharacterHitAcc);
    }

    private void OnEnable()
    {
        if (petMesh == null)
            petMesh = monsterTrans.GetComponentInChildren<SkinnedMeshRenderer>();
        // The hurt material is shown with _ShaderType 0 as the normal look; OnHurt flashes it by
        // switching the value to 1.
        petMesh.material = hurtMat;
        petMesh.material.SetInt("_ShaderType", 0);
        curAlpha = 1.0f;
        isAlphaAdd = false;
        alphaTimer = 0f;

        self = transform;

        if (Camera.main != null)
            mainCamTrans = Camera.main.transform;

        //初始化当前血量
        curHealth = health;
        // A full-health fraction of 1.0 picks the opening band, so curArrayConfig is set before
        // the idle state reads idleTime.
        ChangeOrderConfig(1.0f);
        // The model stays hidden until ShowBossModel runs after showParAnimTime.
        monsterTrans.gameObject.SetActive(false);
    }

    public void HideTeleEffect()
    {
        parAni.SetActive(false);
    }

    private void ShowBossModel()
    {
        monsterTrans.gameObject.SetActive(true);

        // 播放出场音效
        if (MusicManager.instance != null)
            MusicManager.PlayOneShotGame("Boss杰顿开场音");
    }

    public void Init()
    {
        Init(null, null, 0);

        original = self.position;
        stats = PetBossStatus.出场;//初始化状态

        OpenRoadLoop();

        // Starting from the real gap lets Move ease toward normalDistance instead of jumping.
        curDistance = Vector3.Distance(self.position,
            PlayerControl.Instance.trans.position);
        // Detached so that its world position comes only from the track sampling in Move.
        self.parent = null;

        // With the defaults, the model appears at 3 s and the teleport effect is hidden at the
        // same moment.
        Invoke("ShowBossModel", showParAnimTime);
        Invoke("HideTeleEffect", showAnimTime);
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.SetBossHealth(health, health, bossType);
        
        DontMove = false;

    }

    public  void Update()
    {
        base.Update();
        if (Master.GameState != GameState.Running)
            return;
        
        if (!DontMove)
            Move(normalDistance);
        switch (stats)
        {
            case PetBossStatus.出场:
                // The entrance lasts 2 s beyond showParAnimTime (5 s with the defaults), and then
                // idling starts.
                if (CheckStatsChange(2f + showParAnimTime, PetBossStatus.待机漂浮))
                {
                    IdleMove();
                }
                break;
            case PetBossStatus.待机漂浮:
                IdleMove();
                // GetAttackID reads the current config entry as the boss enters 攻击准备, so DoAttack
                // later acts on that entry.
                if (CheckStatsChange(curArrayConfig.idleTime, PetBossStatus.攻击准备))
                {
                    GetAttackID();
                }
                break;
            case PetBossStatus.攻击准备:
                // After 0.1 s DoAttack runs once, and its chosen method moves stats into the
                // attack's own state.
                CheckStatsChange(0.1f, PetBossStatus.开始攻击);
                break;
            case PetBossStatus.开始攻击:
                DoAttack();
                break;
            case PetBossStatus.释放技能:
                CheckStatsChange(skillAnimTime, PetBossStatus.待机漂浮);
                if (!isChoicePos)
                {
                    isChoicePos = true;
                }
                // CheckStatsChange runs first and resets statsTime on the frame it leaves, so the
                // spawn cannot fire on that frame. With the defaults the skill appears at 1.5 s
                // and idling resumes at 4 s.
                if (statsTime > skillHurtTime && !isDispatchHurt)
                {
                    isDispatchHurt = true;
                    CreateSkillPrefab();
                    AddAttackIndex();
                }
                break;
            case PetBossStatus.制造障碍:
                CheckStatsChange(createObstacleAnimTime, PetBossStatus.待机漂浮);
                // With the defaults the obstacle is created 0.5 s in, and the state ends at 1 s.
                if (statsTime > CreateObstacleDelyTime && !isDispatchHurt)
                {
                    isDispatchHurt = true;
                    CreateObstacle();
                    AddAttackIndex();
                }
                break;
            case PetBossStatus.近身攻击:
                break;
            case PetBossStatus.受伤:
                // CheckStatsChange refuses to advance while in 受伤, so a boss put here by
                // TestPetDied holds still until OnHurt moves it to 死亡.
                CheckStatsChange(hurtAnimTime, PetBossStatus.待机漂浮);
                break;
            case PetBossStatus.死亡:
                // Movement stops once the Dead clip on layer 0 is past 95% of its length.
                if (!DontMove && animator.GetCurrentAnimatorStateInfo(0).IsName("Dead") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                {
                    DontMove = true;
                }
                break;
        }
        CheakPetPos();
        AddModelAlpha();
    }

    float curDistance, statsTime;

    float curRunSpeed, deltaSpeed;
    private void Move(float normalDistance)
    {


        // Guards against moving twice in one frame; the flag is set below, once track info is
        // available.
        if (hadRunAfteredInCurFrame) return;
        // In Defense mode the boss does not follow the track.
        if (Master.GameState == GameState.Running && Master.gameMode != GameMode.Defense)
        {
			if (enemyTrackInfo == null) 
            {
                InitTrackInfo(self);
                
                if (enemyTrackInfo == null)
                {
                    DortanorLog.Log( self.name + ":没有获取到道路信息！检查追赶起始点位置！");
                }
            }
			hadRunAfteredInCurFrame = true;
            // Eases the desired gap toward normalDistance at half of deltaTime per frame.
            curDistance = Mathf.Lerp(curDistance, normalDistance, Time.deltaTime * .5f);

            // deltaSpeed is the surplus forward gap. Example: player speed 10, boss 12 units
            // ahead, curDistance 10 gives deltaSpeed 2 and curRunSpeed 8, so the gap closes.
            deltaSpeed = Vector3.Dot(self.position - PlayerControl.Instance.trans.position,
                PlayerControl.Instance.trans.forward.normalized) - curDistance;
            curRunSpeed = PlayerControl.Instance.currentSpeed - deltaSpeed;

            MoveForward(enemyTrackInfo,  curRunSpeed * Time.deltaTime, true);
            self.position = GetEnemyTrackPosition();
            // Facing follows the movement since the last frame; with no movement it turns toward
            // identity.
            moveDirect = self.position - preTrackPosition;
            if (moveDirect != Vector3.zero)
            {
                targetRot = Quaternion.LookRotation(moveDirect);
            }
            else
            {
                targetRot = Quaternion.identity;
            }
            //设置zeus的朝向
            self.rotation = Quaternion.Lerp(self.rotation, targetRot, 5f * Time.deltaTime);
            preTrackPosition = self.position;
        }
    }

    private void AddModelAlpha()
    {
        if (isAlphaAdd)
        {
            alphaTimer += Time.deltaTime;
            if (alphaTimer >= 2f)
            {
                curAlpha += Time.deltaTime / (7f - 3f);
                petMesh.material.SetFloat("_Alpha", curAlpha);
                // 时间达到7f Boss完全显示
                if (alphaTimer >= 7f)
                {
                    isAlphaAdd = false;
                    petMesh.material.SetInt("_ShaderType", 0);
                }
            }
        }
    }

    private void AddAttackIndex()
    {
        curAttackIndex++;
        // With three entries the index runs 0, 1, 2, 0.
        if (curAttackIndex >= curArrayConfig.obstacleConfigs.Length)
        {	
            curAttackIndex = 0;
        }
    }

    /// <summary>
    /// 生成障碍物
    /// </summary>
    private void CreateObstacle()
    {
        //随机三个障碍物其中一个，进行创建
        int[] obstacleIds = curArrayConfig.obstacleConfigs[curAttackIndex].GetObstacleIds();
        if (obstacleIds == null)
        {
            Debug.LogError("障碍物Id不能为空");
            return;
        }
        // Clears a pending hurt trigger so it does not cut into the obstacle animation.
        animator.ResetTrigger("HurtTrigger");
        // Random.Range with ints excludes the upper bound, so each listed id can be picked.
        int randomId = obstacleIds[Random.Range(0, obstacleIds.Length)];
        GameObject _obj = Instantiate(PetBossObstacleManager.Instance.GetObstacle(randomId));
        // Copies the prefab's name so the instance lacks the "(Clone)" suffix.
        _obj.name = PetBossObstacleManager.Instance.GetObstacle(randomId).name;
		// Parented to the next ground segment so the obstacle stays on the road ahead as segments
		// advance.
		_obj.transform.parent = GroundManager.Instance.curGround.nextGround.transform;
        _obj.transform.position = transform.position + transform.forward * obstacleDistance;
        _obj.transform.rotation = Quaternion.Inverse(transform.rotation);

    }

    /// <summary>
    /// 选择技能出现在哪个位置（如果角色跑到技能影响位置，需要角色躲开）
    /// </summary>
    private void ChoiceSkillPos() {
        int[] obstacleIds = curArrayConfig.obstacleConfigs[ curAttackIndex].GetObstacleIds();
        if (obstacleIds == null)
        {
            Debug.LogError("障碍物Id不能为空");
            return;
        }
        createSkillId = obstacleIds[Random.Range(0, obstacleIds.Length)];
        // For skill ids up to 5 the boss moves into the player's lane: trackId 0 becomes RoadPos
        // 1, and trackId 2 becomes RoadPos 3.
        if (createSkillId <= 5)
        {
            hurtPos = (RoadPos)(PlayerControl.Instance.character.trackId + 1);
            petPos = hurtPos;
        }
    }

    /// <summary>
    /// 生成攻击前的预警效果
    /// </summary>
    private void CreateSkillPrefab()
    {
        Debug.Log("showskill");
        animator.ResetTrigger("HurtTrigger");
        GameObject skillObj = Instantiate(PetBossObstacleManager.Instance.GetSkillPrefab(createSkillId));
        InitSkillPrefab(skillObj,createSkillId);
    }

    public void InitSkillPrefab(GameObject skillObj,int skillID)
    {
        // Id 1 attaches beside the boss and recentres it after SkillDelyTime; ids from 16 up are
        // coin waterfalls, and the others are circle skills given this transform.
        if (skillID == 1)
        {
            skillObj.transform.parent = gameObject.transform;
            skillObj.transform.position = monsterTrans.position + transform.right;
            skillObj.transform.localRotation = Quaternion.Inverse(Quaternion.identity);
            Invoke("CheckIsRoleHurt", SkillDelyTime);
        }
        else if (skillID >= 16)
        {
            skillObj.transform.parent = gameObject.transform;
            skillObj.transform.position = monsterTrans.position;
            skillObj.transform.localRotation = Quaternion.identity;
            skillObj.GetComponent<CoinWaterFall>().Init();
        }
        else
        {
            BossCircleSkill s = skillObj.GetComponent<BossCircleSkill>();
            s.Init(transform);
        }
    }

    /// <summary>
    /// Only returns the boss to the 中道 lane.
    /// </summary>
    private void CheckIsRoleHurt() {
        petPos = RoadPos.中道;
    }

    private void ShowAttackCross()
    {
        GetAttackID();
        monsterTrans.GetComponent<SphereCollider>().enabled = false;
    }
    private void DoAttack()
    {
        switch (AttackID)
        {
            case 1:
                CastSkill();
                break;
            case 2:
                MeleeAttack();
                break;
            case 3:
                ChangeObstacleState();
                break;
        }
    }

    private bool LineMove(Vector3 pos)
    {
        // Steps toward pos at attackMoveSpeed and reports arrival once within about 4.47 units
        // (squared distance under 20).
        monsterTrans.Translate((pos - monsterTrans.position).normalized * attackMoveSpeed * Time.deltaTime, Space.World);

        if ((pos-monsterTrans.position).sqrMagnitude < 20)
            return true;
        else
            return false;
    }

    
    private void CastSkill()
    {
        // Runs first so createSkillId is set before it is sent to the animator.
        ChoiceSkillPos();
        animator.SetTrigger("AttackTrigger");
        animator.SetInteger("AttackID",1);

        animator.SetInteger("ObstacleId", createSkillId);
        stats = PetBossStatus.释放技能;
        isDispatchHurt = false;
        isChoicePos = false;
    }

    private void MeleeAttack()
    {
        animator.SetTrigger("AttackTrigger");
        animator.SetInteger("AttackID", 2);
        stats = PetBossStatus.近身攻击;
        isForward = true;
    }

    private void ChangeObstacleState() {
        animator.SetTrigger("AttackTrigger");
        animator.SetInteger("AttackID", 3);

        // Clears a leftover CircleSkillOver trigger from SkillAnimOver so the new obstacle
        // animation is not ended early.
        animator.ResetTrigger("CircleSkillOver");
        stats = PetBossStatus.制造障碍;
        isDispatchHurt = false;
    }

    public void HideAttackPointCross()
    {
        // Destroys the cross markers after 0.1 s and re-enables the sphere collider that
        // ShowAttackCross disabled.
        for (int i = 0; i < attackCrossObjs.Length; i++)
            Destroy(attackCrossObjs[i], 0.1f);
        attackCrossObjs = null;
        monsterTrans.GetComponent<SphereCollider>().enabled = true;
    }
    
    /// <summary>
    /// 受到伤害时候进行的操作
    /// </summary>
    /// <param name="damage"></param>处理受到伤害（包括气功弹以及普通卡片技能伤害）
    public void OnHurt(float damage,AttackBossType type = AttackBossType.NORMAL)
    {
        // Damage is not clamped here, so one hit can cross deadHealth; the death branch then
        // clamps curHealth.
        if (curHealth > deadHealth && stats != PetBossStatus.死亡)
        {
            curHealth -= damage;
            //显示受伤数字
            if (LTUIInterface.instance != null)
            {
                BossHurtInfo info = new BossHurtInfo();
                // The shown number is truncated to an int.
                info.HurtNum = (int)damage;
                info.ShowWorldPos = transform.position + Vector3.up * 7f;
				info.AttackType = type;
                LTUIInterface.instance.ShowBossHurtInfo(info);
            }
            // Example: health 10000 and curHealth 4000 give 0.4, which selects the band holding
            // 0.4 and restarts curAttackIndex if that band differs.
            ChangeOrderConfig(curHealth / health);
            if (LTUIInterface.instance != null)
                LTUIInterface.instance.SetBossHealth(curHealth, health, bossType);
            // 在这里播放pet受伤语音
            if (MusicManager.instance != null)
            {
                MusicManager.PlayOneShotGame("杰顿BOSS受伤");
            }
            if (curHealth <= deadHealth)
            {
                // 在这里播放pet死亡语音
                stats = PetBossStatus.死亡;
                curHealth = deadHealth;
                animator.SetTrigger("DeadTrigger");
                if (MusicManager.instance != null)
                {
                    MusicManager.PlayOneShotGame("Boss杰顿死亡音");
                }
                // Disabling this object's collider stops further trigger contacts during death.
                Collider col = GetComponent<Collider>();
                col.enabled = false;

                // 播放通关爆炸
                StartCoroutine("ShowDeadBomb");
                // Explosions start now, and OnBossDead follows after BossDeadDelyTime.
                Invoke("OnBossDead", BossDeadDelyTime);

            }
            else
            {
                AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);

                // The hurt animation plays only over Run or Hurt, so attacks are not interrupted;
                // resetting statsTime extends the current state's timer.
                if (stateInfo.IsName("Run") || stateInfo.IsName("Hurt"))
                {
                    animator.SetTrigger("HurtTrigger");
                    statsTime = 0;
                }
                petMesh.material.SetInt("_ShaderType", 1);
                Invoke("RecoverHurtMat", hurtParTime);
            }

        }
    }

	/// <summary>
	/// Shows the dead bomb. 显示最后通关爆炸效果
	/// </summary>
	/// <returns>The dead bomb.</returns>boss死亡爆炸效果
	IEnumerator ShowDeadBomb()
    {
        yield return new WaitForSeconds(DeadBombDelayTime);//延迟给予玩家反应时间

        // Spreads the bursts over DeadBombContinueTime; 2 s and 4 effects give one every 0.5 s.
        // With a count of 0 the loop never runs.
        float spawnDelay = DeadBombContinueTime / DeadBombEffectCount;
		for (int i = 0; i < DeadBombEffectCount; i++) {
			GameObject go = Instantiate (DeadBombEffectPrefab);
			// A random direction times a random radius places each burst within DeadBombRange of
			// the centre.
			go.transform.position = monsterCenterTrans.position + Random.onUnitSphere*Random.Range(0f,DeadBombRange);
			// Parented so the bursts travel with the boss.
			go.transform.parent = self;
            MusicManager.PlayOneShotGame("Boss杰顿死亡爆炸音");
			Destroy (go, 1f);
            yield return new WaitForSeconds(spawnDelay);
		}
	}

	//增加慢动作降低boss血量时添加的慢动作功能
	IEnumerator SlowTime()
	{
		isSlowTimeRunning = true;
		yield return new WaitForSeconds (slowTimeDelay);
        float slowTimer = 0;
        // Both slowTimer and the timeScale decrease use scaled deltaTime, so with speed 1
        // timeScale is about 1 minus slowTimer and reaches 0.3 near slowTimer 0.7. The real-time
        // length grows as time slows.
        while (slowTimer <= slowTimeDuration)
        {
            slowTimer += Time.deltaTime;
            if (Time.timeScale >= slowTimeScale)
            {
                Time.timeScale -= Time.deltaTime * slowTimeSpeed;
            }
            yield return new WaitForEndOfFrame();
        }
        // Restores normal time, input and skills that TestPetDied or the charge hit had disabled.
        Time.timeScale = 1f;
        isSlowTimeRunning = false;
        PlayerControl.Instance.EnableInput = true;
        if (LTUIInterface.instance != null)
        {
            LTUIInterface.instance.SkillAvailable = true;
        }
	}

    private void RecoverHurtMat()
    {
        petMesh.material.SetInt("_ShaderType", 0);
    }

    private void HideAfterDeadBomb()
    {
        // Repeats SlowTime's restore in case the coroutine is cut off by the deactivation below.
        if (isSlowTimeRunning)
        {
            isSlowTimeRunning = false;
            Time.timeScale = 1f;
            PlayerControl.Instance.EnableInput = true;
            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.SkillAvailable = true;
            }
        }
        gameObject.SetActive(false);
    }



    private void ChangeOrderConfig(float curHealthPer)
    {
        foreach(var oc in orderConfig)
        {
            // The lower bound is exclusive and the upper bound inclusive; if no band matches, the
            // current config is kept.
            if (curHealthPer > oc.minHealthPercent && curHealthPer <= oc.maxHealthPercent)
            {
                // Staying in the same band keeps curAttackIndex, so attacks continue in order.
                if (lastConfigIndex == oc.arrayConfigId && curArrayConfig!=null)
                {
                    return;
                }
                lastConfigIndex = oc.arrayConfigId;
                curAttackIndex = 0;
                curArrayConfig = PetBossObstacleManager.Instance.GetArrayConfig(lastConfigIndex);
                return;
            }
        }
    }

    private void OnBossDead()
    {
        stats = PetBossStatus.死亡;
        // Zero replaces the deadHealth clamp that OnHurt left.
        curHealth = 0;

        GameObject deadRewardInfo = Instantiate(deadRewardPre);
        deadRewardInfo.transform.position = transform.position;
        deadRewardInfo.transform.rotation = transform.rotation;

        CloseRoadLoop();
        DortanorLog.Log("send boss DeadEvent");
        // The object is deactivated once the death explosions have finished; it is destroyed 3 seconds after this call.
        Invoke("HideAfterDeadBomb", Mathf.Max(0f, DeadBombDelayTime + DeadBombContinueTime - BossDeadDelyTime));

        // Adds one to each of the boss, boss-completion and activity counters.
        GameDataManager.addVal(G_DataType.BOSS, 1);

        GameDataManager.addVal(G_DataType.COMPLETE_BOSS, 1);
        GameDataManager.addVal(G_DataType.ACTIVITY_VALUE, 1);
        Destroy(gameObject,3);
    }

    private void OnVictoryCGEnd()//视频结束接受事件处理
    {
        // Only in level mode does this resume play, count a completion and destroy the boss.
        if (GameControl.Instance.isLevelMode)
        {
            Master.GameState = GameState.Running;

            GameDataManager.addVal(G_DataType.COMPLETE_BOSS, 1);
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 得到当前攻击的技能
    /// </summary>
    private void GetAttackID()
    {
        // The config's attackType is cast to the int that DoAttack switches on.
        AttackID = (int)curArrayConfig.obstacleConfigs[curAttackIndex].attackType;
    }

    /// <summary>
    /// 检查状态改变，当时间t达到技能攻击的延迟时间后，置为当前状态
    /// </summary>
    /// <param name="t"></param>
    /// <param name="stats"></param>
    /// <returns></returns>
    private bool CheckStatsChange(float t, PetBossStatus stats)
    {
        // While hurt, the timer neither advances nor changes state. The parameter shadows the
        // field, hence this.stats.
        if (this.stats == PetBossStatus.受伤)
        {
            return false;
        }
        if (this.stats == PetBossStatus.受伤)
        {
            return false;
        }
        // Example: with t 0.1, the first frame that pushes statsTime past 0.1 switches state and
        // resets the timer to 0.
        statsTime += Time.deltaTime;
        if (statsTime > t)
        {
            this.stats = stats;
            statsTime = 0;
            return true;
        }
        else return false;
    }

    private void IdleMove() {
        // While idle the model turns to face the main camera.
        monsterTrans.LookAt(mainCamTrans);
    }

    private float accHitDamage = 100000f;//角色加速冲击造成的伤害

    private void OnCharacterAcc(object obj, GameEvent evt)
    {
    }

    private void OnCharacterHitAcc(object obj, GameEvent evt)
    {
        // Only accelerated hits count; the damage is stored so the delayed AccHurtBoss can apply
        // it.
        if ((evt as CharacterAccHitEvent).isAcc)
        {
			accHitDamage = (evt as CharacterAccHitEvent).damage;
			//冲击Boss后禁用技能被动技能放出
			if (LTUIInterface.instance != null)
			{
				LTUIInterface.instance.SkillAvailable = false;
			}            //冲击打boss时boss类型为百分比死亡再慢动作前检查是否已死,没死被动技能false再检查,死了会被打断则不暂停动画播完再放慢动作
			//没死则正常慢动作
			TestPetDied(accHitDamage);
            Invoke("AccHurtBoss",  (evt as CharacterAccHitEvent).accTime + hitParShowTime);
        }
    }
	
    /// <summary>
    /// 受到气弹伤害增加当气弹释放触杀怪物时增加慢动作
    /// </summary>
    /// <param name="damage"></param>
    public void OnBallHurt(float damage)
    {
		// Checked before OnHurt lowers curHealth, so a killing ball starts slow motion first.
		if (curHealth - damage <= deadHealth) 
		{
			StartCoroutine ("SlowTime");
		}
        OnHurt(damage, AttackBossType.BALL);
    }

    /// <summary>
    /// 生成角色击杀boss时奖励
    /// </summary>
    public void CreateAccHitReward() {
        // Picks a random reward prefab, places it accHitRewardDis ahead, parents it to the boss
        // and points it at the player model.
        GameObject _obj = Instantiate(accHitReward[Random.Range(0, accHitReward.Length)],transform.position+transform.forward*accHitRewardDis,transform.rotation) as GameObject;
        _obj.transform.parent = transform;
		_obj.GetComponent<PetBossAwardItem>().Init(PlayerControl.Instance.playerModelCtrl.transform);
    }
    /// <summary>
    /// 受技能伤害
    /// </summary>
    public void OnSkillHurt() {
        // A hit counts only while skillHurtProtectedTime is below 0.1; setting it to 5 ignores
        // further skill hits until it drops again.
        if (skillHurtProtectedTime < 0.1f) {
            OnHurt(roleSkillDamage, AttackBossType.NORMAL);
            skillHurtProtectedTime = 5;
        }
    }

	/// <summary>
	/// 强制死亡
	/// </summary>
	public void OnForceDead()
	{
		// Damage equal to current health takes curHealth to zero, which is at or below a
		// non-negative deadHealth, so OnHurt enters death whenever the boss was still above the
		// floor.
		OnHurt(curHealth, AttackBossType.NORMAL);
	}

	/// <summary>
	/// 测试角色冲击的伤害直接灭了boss
	/// </summary>
	/// <param name="damage">角色冲击boss的伤害.</param>
	public void TestPetDied(float damage)
	{
		// isPlaySlow is a latch so this starts slow motion at most once while it stays true.
		if (curHealth - damage <= deadHealth && !isPlaySlow) 
		{
			isPlaySlow = true;
			// Holding 受伤 freezes the state machine until the delayed charge damage kills the boss.
			stats = PetBossStatus.受伤;
            PlayerControl.Instance.EnableInput = false;
            if (LTUIInterface.instance != null)
            {
                LTUIInterface.instance.SkillAvailable = false;
            }            
            StartCoroutine ( "SlowTime" );
		}
	}

    /// <summary>
    /// 角色冲击打到boss后
    /// </summary>
    private void AccHurtBoss()
    {
		// Re-enables skills 1 s later; OnCharacterHitAcc disabled them.
		Invoke("SetSkillValiable", 1f);
        CameraFollow.Instance.ShakeCamera(shakeInten, shakeLength);
        OnHurt(accHitDamage, AttackBossType.NORMAL);
        CreateAccHitReward();
        // Announces the charge hit to other listeners after the damage and reward.
        GameEventDispatcher.dispatcherEvent(this, new CharacterHitPetBossEvent(PlayerAttackCtrl.Instance.playerControl));
    }

	public void DoCameraChange()
	{
		if (useAccCameraChange)
        {
            // Snapshots the camera parameters, size and animation speed so RestoreCamera can
            // return to them after 1 s.
            preCameraAttri = new ChangeCameraAttri(CameraFollow.Instance.targetparam);
            preCameraAttri.size = CameraFollow.Instance.cam.orthographicSize;
            preCameraAttri.aniSpeed = CameraFollow.Instance.aniSpeed;
			//跟随加速冲击镜头变化效果执行
			CameraFollow.Instance.ChanageCameraAttri(hitCameraAttri);
			//镜头变化后回复
			Invoke("RestoreCamera", 1f);
        }
	}

	private void RestoreCamera()
	{
		CameraFollow.Instance.ChanageCameraAttri(preCameraAttri);
		CameraFollow.Instance.aniSpeed = preCameraAttri.aniSpeed;
	}
    private void SetSkillValiable()
    {
        if (LTUIInterface.instance != null)
        {
            LTUIInterface.instance.SkillAvailable = true;
        }
    }
    private void CheakPetPos()
    {
        // Example: petPos 1 gives targetX 0; with offset 4, petPos 3 gives -8.
        targetX = -((int)petPos - 1) * petPosOffset;
        loaclPos = monsterTrans.localPosition;
        // The 0.1 tolerance stops endless tiny lerp steps once the model is close.
        if (Mathf.Abs(loaclPos.x - targetX) > 0.1f)
        {
            loaclPos.x = Mathf.Lerp(loaclPos.x, targetX, Time.deltaTime * 5);
            monsterTrans.localPosition = loaclPos;
        }
    }

    public void SkillAnimOver() {
        Debug.Log("circle over");
        // Sets the trigger that ChangeObstacleState clears before its next use.
        animator.SetTrigger("CircleSkillOver");
    }

    void OnTriggerEnter(Collider col) {
        // Bomb-tagged colliders with a BossHurtBomb detonate when they touch the boss.
        if (col.CompareTag("Bomb"))
        {
            BossHurtBomb bomb = col.GetComponent<BossHurtBomb>();
            if (bomb != null)
            {
                bomb.Bomb();
            }
        }
    }

    /// <summary>
    /// States used by Update's switch; 初始, 靠近, 移动 and 停止 have no case there.
    /// </summary>
    public enum PetBossStatus
    {
        初始 = 0,
        出场 = 1,
        靠近 = 2,
        移动 = 3,
        待机漂浮 = 4,
        攻击准备 = 5,
        开始攻击 = 6,
        近身攻击 = 7,
        释放技能 = 8,
        制造障碍 = 9,
        受伤 = 10,
        死亡 = 11,
        停止 = 12,
    }
}
