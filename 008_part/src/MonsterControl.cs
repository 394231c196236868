/*
 * Controls one monster: Awake caches every PlayMakerFSM on the object and disables them, and Init
 * registers the monster, picks its target and writes health, distances and speeds into those FSMs
 * as named variables before turning them back on. Health lives in each FSM's "血量" float, and most
 * damage paths read it, subtract, clamp at zero, write it back, send an FSM event and then refresh
 * the boss bar or the HPBar. Update pauses and resumes the FSMs whenever the game stops running or
 * the Chronos "Monster" clock is stopped. RunAfter and RunForward move the model along road track
 * nodes that GetEnemyTrackInfo finds by raycasting down onto the ground. RecycleAsset stops the
 * FSMs, fires the die event and removes the monster from MonsterManager.
 */
using UnityEngine;
using System;
using Chronos;
using System.Collections.Generic;

/// <summary>
/// Self-bomb modes. MonsterControl defaults its selfBombType field to 炸怪物.
/// </summary>
public enum SelfBombType {
	无,
	炸怪物, 
	炸玩家
}

/// <summary>
/// Public fields are inspector settings, many of which Init copies into the FSMs. Private fields
/// hold per-life runtime state that Init resets.
/// </summary>
public class MonsterControl : MovementBehaviour {
	/// <summary>
	/// Maximum health. Init replaces it with the generator's health when a generator is given, and
	/// it is the divisor for every HP-bar ratio and weak-point percentage.
	/// </summary>
	public float health=3.0f;
	public int monsterID;
	public bool isLookPlayer=false;
	/// <summary>
	/// OnBulletHurt drops any hit taken while the player is at this distance from monsterTrans or
	/// farther. It is also sent to the FSMs as 受伤距离.
	/// </summary>
	public float hurtDistance=1000;
	public float towardSpeed=5;
	public bool isCheckRoadDis=false;
	public Vector3 dropPosition=Vector3.zero;
	public float dropSpeed=10;
	public float hpScale=1.0f;
	public Transform targetTrans;
	public Transform monsterTrans;
	public bool isShowAni=true;
	public GameObject attackTip;
	public bool isNeedAwake=false;
	public float AwakeDistance=150;
	public float walkAwakeDistance=10;

    public DropType dropType;
    public int dropItemId;
    public int dropItemNum;
    public Transform dropItemPos;

    /// <summary>
    /// Set by SetWaveBorn. AddDieCount counts the monster toward monsterRemovedNum and then clears
    /// the flag, so a monster is counted at most once.
    /// </summary>
    bool isBornInWave=false;
	public int attackforce=1;
	/// <summary>
	/// A 1-based index into PlayerControl.FlyMonsterStayPoses. A value of 0, or any value past the
	/// array length, sends no fly position.
	/// </summary>
	public int flyPosId;
	public Transform monsterCenterTrans;
	
	public Animation anim;
	public float showDis=60;
	public float alertDis = 60;
	public float attackDis = 30;

	public SelfBombType selfBombType=SelfBombType.炸怪物;
	public float freezTime=0;
	public Color slowColor=Color.blue;
	public float movespeed=0f;
	public float showRate;
	public bool isSummoned=false;
	/// <summary>
	/// While this is true, OnBulletHurt returns before touching health. Skill hits and weak-point
	/// damage do not check it.
	/// </summary>
	bool isInvincible=false;
	public BossType bossType = BossType.巨人BOSS;
	public Color onHitColor = Color.red;

    public float intensity;
    public float shaketime;

    /// <summary>
    /// On bosses outside low graphics quality, Awake adds a HighlightableObject to each renderer's
    /// object and stores them in hos in the same order.
    /// </summary>
    public SkinnedMeshRenderer[] renders;
    HighlightableObject[] hos;

    /// <summary>
    /// Set when Init hides the target-progress panel for a boss, so that RecycleAsset shows the
    /// panel again when the boss dies.
    /// </summary>
    bool needResumeTargetProgress = false;

	private void Awake() {	
        // Hit highlighting exists only for bosses with renderers and only when low graphics
        // quality is off. Otherwise hos stays null, and every highlight method checks for that.
        if (renders != null && isBoss && !QualityManager.lowGraphicsLevel)
        {
            hos = new HighlightableObject[renders.Length];
            for (int i = 0; i < renders.Length;i++ )
            {
                hos[i] = renders[i].gameObject.AddComponent<HighlightableObject>();
            }
        }
		
		// Shader.Find returns null when the named shader is not included in the build.
		FadeShader = Shader.Find ("Custom/DeadFadeout");
		
		self = transform;
		curHealth = health;
		if (MusicManager.instance != null) audioSource = MusicManager.instance.GetComponent<AudioSource> ();
		// Each NameToLayer index becomes one bit, and OR-ing the two bits gives a mask that
		// matches either layer. For example, layers 8 and 9 give 0x300.
		obstacleLayer = (1 << LayerMask.NameToLayer ("Obstacle")) | (1 << LayerMask.NameToLayer ("Monster"));

        // Runs only when no Animation was assigned and monsterTrans has one. That Animation is
        // adopted and given a Chronos Timeline if it lacks one.
        if (anim == null && monsterTrans.GetComponent<Animation>() != null)
        {
            anim = monsterTrans.GetComponent<Animation>();
            if (anim != null)
            {
                timeline = anim.GetComponent<Timeline>();
                if (timeline == null)
                {
                    // A new Timeline follows the "Monster" global clock, the same clock whose
                    // timeScale Update watches to pause the FSMs. Transform recording is turned
                    // off.
                    timeline = anim.gameObject.AddComponent<Timeline>();
                    timeline.mode = TimelineMode.LocalClock;
                    timeline.globalClockKey = "Monster";
                    timeline.recordTransform = false;
                }
            }
            else
            {
                timeline = self.gameObject.AddComponent<Timeline>();
                timeline.mode = TimelineMode.LocalClock;
                timeline.globalClockKey = "Monster";
                timeline.recordTransform = false;
            }
        }

        // The model's world scale, taken once here. Weak points receive its x component in
        // ShowRandomWeakPoints.
        oriModelScale = monsterTrans.lossyScale;

		// Each FSM is wrapped together with its inspector enabled state and then disabled, so no
		// AI runs until Init calls ResetAiFSMsEnable. Every SetFsm helper depends on this array
		// existing.
		PlayMakerFSM[] tempFSMs = GetComponents<PlayMakerFSM>();
		aiFSMs = new PlayMakerConfig[tempFSMs.Length];
		for(int i=0;i<aiFSMs.Length;i++){
			aiFSMs[i] = new PlayMakerConfig();
			aiFSMs[i].aiFSM = tempFSMs[i];
			aiFSMs[i].oriEnable = tempFSMs[i].enabled;
			aiFSMs[i].aiFSM.enabled = false;			
		}

		// A monster that is not spawned by a generator initialises itself. Init hides
		// monsterTrans, so it is shown again right after.
		if(needInitSelf)
		{
			Init();
			monsterTrans.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Writes obj into every cached FSM that declares a GameObject variable with this name and
	/// skips FSMs that lack it. The other SetFsm helpers below work the same way for their types,
	/// and all of them do nothing before Awake has built aiFSMs.
	/// </summary>
	public void SetFsmGameObject(string valueName,GameObject obj)
	{
		if(aiFSMs==null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.FsmVariables.FindFsmGameObject(valueName) != null)
			{
				aiFSMs[i].aiFSM.FsmVariables.FindFsmGameObject(valueName).Value = obj;
			}
		}
	}

	public void SetFsmObject(string valueName, UnityEngine.Object obj)
	{
		if(aiFSMs==null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.FsmVariables.FindFsmObject(valueName) != null)
			{
				aiFSMs[i].aiFSM.FsmVariables.FindFsmObject(valueName).Value = obj;
			}
		}
	}
	
	public void SetFsmFloat(string valueName,float value)
	{
		if(aiFSMs==null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat(valueName) != null)
			{
				aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat(valueName).Value = value;
			}
		}
	}
	
	public void SetFsmBool(string valueName,bool value)
	{
		if(aiFSMs==null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.FsmVariables.FindFsmBool(valueName) != null)
			{
				aiFSMs[i].aiFSM.FsmVariables.FindFsmBool(valueName).Value = value;
			}
		}
	}
	
	public void SetFsmVector3(string valueName,Vector3 value)
	{
		if(aiFSMs==null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.FsmVariables.FindFsmVector3(valueName) != null)
			{
				aiFSMs[i].aiFSM.FsmVariables.FindFsmVector3(valueName).Value = value;
			}
		}
	}

	/// <summary>
	/// Resets per-life state and must run after Awake. It registers the monster, hides the model,
	/// aims at the given target (or at the player when target is null), copies settings into the
	/// FSMs and only then re-enables them. A generator, when given, supplies health, attack force
	/// and move speed.
	/// </summary>
	public void Init(BaseMonsterGenerator monsterGenerator = null,Transform target=null,int looptimes=0)
	{
	    MonsterManager.Instance.RegMonster(this);
        isShowWeakPoint = false;
        skillHurtProtectedTime = 0;
		hadPaused = false;
		enemyTrackInfo = null;
		ResetAnimationSpeed(1f);
		// The model is centred on the root and hidden. Init itself never shows it again; the Awake
		// path does so right after Init returns.
		monsterTrans.localPosition = Vector3.zero;
		monsterTrans.localRotation = Quaternion.identity;
		monsterTrans.gameObject.SetActive(false);
		if(target==null){
			targetTrans = PlayerControl.Instance.transform;
			SetFsmGameObject("目标",PlayerControl.Instance.transform.gameObject);					
		}
		else
		{
			targetTrans = target;
			SetFsmGameObject("目标",target.gameObject);	
		}
		
		// The id is 1-based. With 3 stay poses, ids 1 to 3 map to indices 0 to 2, and 0 or 4 skips
		// this block.
		if(flyPosId>0&&flyPosId<=PlayerControl.Instance.FlyMonsterStayPoses.Length){
			SetFsmGameObject("飞行停留位置",PlayerControl.Instance.FlyMonsterStayPoses[flyPosId-1].gameObject);		
			MonsterIdleMoveComponent comp = PlayerControl.Instance.FlyMonsterStayPoses[flyPosId-1].GetComponent<MonsterIdleMoveComponent>();
			if(comp!=null){
				comp.NeedReInit();
				comp.Reset(true);	
				SetFsmObject("围绕路径",comp);				
			}
		}

		// A generator's health becomes both the maximum and the current health.
		if(monsterGenerator != null){
			
            curHealth = monsterGenerator.health;
            health = curHealth;
			attackforce = monsterGenerator.attackforce;
		}else{
			curHealth = health;
		}
		
		// 血量 and 最大血量 both start at the maximum. The damage code later reads 血量 back as the
		// current health.
		SetFsmFloat("血量",health);
		SetFsmFloat("最大血量",health);
		SetFsmFloat("攻击力",attackforce);
		SetFsmBool("看向玩家", isLookPlayer);//出场时转身
		SetFsmFloat("受伤距离", hurtDistance);//被击时继续追
		SetFsmFloat("朝向速度", towardSpeed);//转身速度
		SetFsmBool("检测道路距离", isCheckRoadDis);
		SetFsmFloat("出场距离", showDis);
		SetFsmVector3("下落位置",dropPosition);//出场下落点
		SetFsmFloat("下落速度", dropSpeed);
		SetFsmBool("是否出场", isShowAni);
		SetFsmFloat("僵直时间",freezTime);
		SetFsmBool("要不要被惊醒", isNeedAwake);
		SetFsmFloat("行走惊醒距离",walkAwakeDistance);
        SetFsmFloat("走完路线后等待时间", afterMoveEndWaitTime);
        SetFsmBool("受伤继续移动", HurtStillMove);
		SetFsmFloat("攻击距离",attackDis);


		if(attackTip!=null) attackTip.SetActive(false);
		// The mover is reinitialised and reset on every Init, and it takes the generator's speed
		// when a generator is given.
		if(idleMoveComponent != null){
			idleMoveComponent.NeedReInit();
			idleMoveComponent.Reset(true);
			if(monsterGenerator != null)idleMoveComponent.SetMoveSpeed(monsterGenerator.speed);
			if(idleMoveComponent.splineObstacleAttribute != null){
				idleMoveComponent.splineObstacleAttribute.drawGizmos = false;
			}
		}
		
		if(monsterGenerator!=null) movespeed = monsterGenerator.speed;

        // Every clip is rewound to time 0 at normal speed, so a reused monster does not resume a
        // half-played animation.
        if (anim != null)
        {
            foreach (AnimationState ani in anim)
            {
                ani.speed=1;
                ani.time = 0;
            }
        }

        // An existing bar is reinitialised to full. Otherwise a bar is taken from PlayerAttackCtrl
        // and bound to this monster. In both cases it starts hidden.
        if (HPBar != null)
        {
            HPBar.Init();
            HPBar.SetHPLevels(health);
            HPBar.SetInitValue(1,1);
        }
        else
        {
            HPBar = PlayerAttackCtrl.Instance.GetHpBar().GetComponent<HPBarCtrl>();

            HPBar.Init();
            HPBar.SetHPLevels(health);
            HPBar.SetMaster(this, 1f);
        }

        HPBar.gameObject.SetActive(false);

		// The FSMs return to their inspector enabled state only after all of the variables above
		// have been written.
		ResetAiFSMsEnable();

		hadRunAfteredInCurFrame = false;

		needResumeTargetProgress = false;
		// Bosses report health through the LTUIInterface boss bar. A visible target-progress panel
		// is hidden while the boss lives and is remembered through needResumeTargetProgress.
		if(isBoss){
			if(LTUIInterface.instance!=null){
				LTUIInterface.instance.SetBossHealth(health,health,bossType);
				if(GameRunUI.instance != null && GameRunUI.instance.TargetProgress.activeSelf){
					GameRunUI.instance.TargetProgress.SetActive(false);
					needResumeTargetProgress = true;
				}
			}
		}
	
	}

	/// <summary>
	/// Restores the enabled state that each FSM had before Awake disabled it.
	/// </summary>
	private void ResetAiFSMsEnable()
	{
		if(aiFSMs == null)
			return;
		for(int i=0;i<aiFSMs.Length;i++){
			aiFSMs[i].aiFSM.enabled = aiFSMs[i].oriEnable;
		}
	}

    public void SetWaveBorn()
    {
        isBornInWave = true;
    }

    /// <summary>
    /// Pairs a cached FSM with its inspector enabled state, because Awake disables every FSM.
    /// </summary>
    public class PlayMakerConfig
    {
        public PlayMakerFSM aiFSM;
        public bool oriEnable;
    }

    public MonsterMovePathConfig mMovePathCfg;
    public MonsterMovePathConfig[] mMovePathCfgList;

	/// <summary>
	/// Builds a private copy of a shared path config on a new child GameObject and hands it to the
	/// FSMs as 移动路径. The attribute block matching config.type is copied, and the spline and
	/// two-point paths take their speed from the generator.
	/// </summary>
	public void SetMoveConfig(MonsterMovePathConfig config,MonsterGenerator generator)
	{
		GameObject oj = new GameObject ();
		MonsterMovePathConfig mConfig = oj.AddComponent<MonsterMovePathConfig>();
		oj.transform.parent = this.transform;
		mConfig.type = config.type;
		mConfig.type = config.type;
		mConfig.needDestroyWhenMoveEnd = config.needDestroyWhenMoveEnd;
		mConfig.waveObstacleAttribute = null;
		mConfig.move2TargetAttribute = null;
		mConfig.splineObstacleAttribute = null;
		mConfig.moveObstacleAttribute = null;
		mConfig.circleAttribute = null;
        mConfig.splineCameraAttribute = null;
		// Each attribute block is copied only when config.type selects it. For example, a 曲线移动
		// config ignores any wave or circle data it carries.
		if(config.waveObstacleAttribute != null && config.type==ObstacleMoveType.原地漂浮)
		{
			mConfig.waveObstacleAttribute = new WaveObstacleAttribute();
			mConfig.waveObstacleAttribute.SetData(config.waveObstacleAttribute);
		}
		if(config.splineObstacleAttribute != null && config.type==ObstacleMoveType.曲线移动)
		{
			mConfig.splineObstacleAttribute = new SplineObstacleAttribute();
			mConfig.splineObstacleAttribute.SetData(config.splineObstacleAttribute);
			mConfig.splineObstacleAttribute.speed = generator.speed;
		}
		if(config.lineMoveObstacleAttribute != null && config.type == ObstacleMoveType.折线移动)
		{
			mConfig.lineMoveObstacleAttribute = new LineMoveObstacleAttribute();
			mConfig.lineMoveObstacleAttribute.SetData(config.lineMoveObstacleAttribute);
		}
		if(config.move2TargetAttribute != null && config.type==ObstacleMoveType.向目标移动)
		{
			mConfig.move2TargetAttribute = new MoveToTargetAttribute();
			mConfig.move2TargetAttribute.SetData(config.move2TargetAttribute);
		}
		if(config.moveObstacleAttribute != null && config.type==ObstacleMoveType.两点移动)
		{
			mConfig.moveObstacleAttribute = new MoveObstacleAttribute();
			mConfig.moveObstacleAttribute.Self = this.transform;
			mConfig.moveObstacleAttribute.child = this.transform;
			mConfig.moveObstacleAttribute.SetData(config.moveObstacleAttribute);
			mConfig.moveObstacleAttribute.Speed = generator.speed;
		}
		if(config.circleAttribute != null && config.type==ObstacleMoveType.圆形移动)
		{
			mConfig.circleAttribute = new CircleAttribute();
			mConfig.circleAttribute.Self = this.transform;
			mConfig.circleAttribute.child = this.transform;
			mConfig.circleAttribute.SetData(config.circleAttribute);
		}
		if(config.splineCameraAttribute != null && config.type==ObstacleMoveType.主相机曲线移动)
		{
			mConfig.splineCameraAttribute = new SplineCameraAttribute();
			mConfig.splineCameraAttribute.SetData(config.splineCameraAttribute);
		}
		SetFsmObject ("移动路径",mConfig);
	}


	/// <summary>
	/// Counts down skill-hit protection only while the game is running, then keeps the FSM pause
	/// flag in step with the game state and the "Monster" clock.
	/// </summary>
	public void Update () 
	{
		if(Master.GameState==GameState.Running){
			if(skillHurtProtectedTime>0) skillHurtProtectedTime-=Time.deltaTime;
		}


		// Cleared every frame, so only the first RunAfter or RunForward call in a frame moves the
		// monster.
		hadRunAfteredInCurFrame = false;
		if (Master.GameState != GameState.Running && !hadPaused&&aiFSMs!=null) {
			for(int i=0;i<aiFSMs.Length;i++){
				aiFSMs[i].aiFSM.pause = true;
			}
			hadPaused=true;
		}
		else if(Master.GameState==GameState.Running && Timekeeper.instance.Clock("Monster").timeScale!=0 && hadPaused && aiFSMs!=null){
			for(int i=0;i<aiFSMs.Length;i++){
				aiFSMs[i].aiFSM.pause = false;
			}
			hadPaused=false;
		}

		// Pauses the FSMs when the clock is stopped, and resumes them only when the clock runs and
		// the game is Running. hadPaused makes each pause or resume happen once per change rather
		// than every frame.
		if(Timekeeper.instance.Clock("Monster").timeScale==0&&!hadPaused&&aiFSMs!=null){
			for(int i=0;i<aiFSMs.Length;i++){
				aiFSMs[i].aiFSM.pause = true;
			}
			hadPaused=true;
		}
		else if(Timekeeper.instance.Clock("Monster").timeScale!=0&&Master.GameState==GameState.Running&&hadPaused && aiFSMs!=null){
			for(int i=0;i<aiFSMs.Length;i++){
				aiFSMs[i].aiFSM.pause = false;
			}
			hadPaused=false;
		}
		// While a sleeping monster has not yet been woken, the player's fire wave is reset every
		// frame.
		if(isNeedAwake&&!isAwaked){
    	    PlayerControl.Instance.ResetFireWave();        
    	}
	}

	/// <summary>
	/// Returns the first playing state in the Animation's enumeration order. It returns empty when
	/// nothing is playing or when animation is null.
	/// </summary>
	public string GetCurrentPlayingAnimationClip(Animation animation)
	{
		if (animation == null)
		{
			return string.Empty;
		}
		foreach (AnimationState state in animation)
		{
			if (animation.IsPlaying(state.name))
			{
				return state.name;
			}
		}
		return string.Empty;
	}

    /// <summary>
    /// The hit is doubled while the player's character has double-damage shooting, so 1.5 becomes
    /// 3. For example, with health 10, 血量 at 2 and a doubled hit of 3, the result is -1, which is
    /// clamped to 0, and the bar shows 0/10.
    /// </summary>
    public void OnBulletHurt(float damage)
    {
			if (PlayerControl.Instance.character.isShootDoubleDamage)
            {
                damage *= 2;
            }
			float disCurPlayerMonster = Vector3.Distance(PlayerControl.Instance.transform.position, monsterTrans.position);
			// Hits that are invincible or out of range return before any health, event or visual
			// change.
			if (isInvincible ||  disCurPlayerMonster >= hurtDistance) {
					return;
			}
			if(aiFSMs==null){
				return;
			}
			for(int i=0;i<aiFSMs.Length;i++){
                // A boss loses health only while bossCanBeHurt is true. The 受伤 event still goes to
                // each enabled FSM, so the FSM reacts even when the boss takes no damage.
                // curHealth ends with the value of the last FSM that has 血量.
                if(aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量")!=null)
                {
                    if (!isBoss || (isBoss && bossCanBeHurt))
                    {
                        curHealth = aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value;
                        curHealth -= damage;
                        if (curHealth < 0)
                            curHealth = 0;
                        aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value = curHealth;
                    }
                    if (aiFSMs[i].aiFSM.enabled)
					    aiFSMs[i].aiFSM.SendEvent("受伤");  
                }
            }
			// Bosses use the boss bar, and other monsters use their own HPBar ratio of current to
			// maximum health.
			if(isBoss && LTUIInterface.instance!=null)
				LTUIInterface.instance.SetBossHealth(curHealth,health,bossType);
			else
            	HPBar.SetValue(curHealth / health);
			if(hurtEffect!=null){
				GameObject go = (GameObject)Instantiate(hurtEffect);
				go.transform.position = monsterTrans.position;
				go.transform.localScale=Vector3.one;
			}
		if(targetCross != null){
			targetCross.SetActive(false);
		}

        // Each hit tints all renderers with onHitColor and reschedules RestoreHO for 0.2 s later.
        // Cancelling first means rapid hits keep the tint until 0.2 s after the last hit.
        if (hos != null && hos.Length > 0){
            CancelInvoke("RestoreHO");
            Invoke("RestoreHO", 0.2f);
            if (CameraFollow.Instance.highlightEffect != null){
                CameraFollow.Instance.highlightEffect.enabled = true;
                CameraFollow.Instance.useHighlight = true;
            }
	        for (int i=0;i<hos.Length;i++){
		        hos[i].ConstantOnImmediate(onHitColor);
	        }        
        }

    }
	
    public void ResetHighlightObject(){
        if (hos != null && hos.Length > 0){
	        for (int i = 0; i < hos.Length; i++){
		        hos[i].ResetMaterialsCache();
	        }        
        }
    }

    /// <summary>
    /// Runs 0.2 s after the last hit. It turns the tint off and disables the camera's shared
    /// highlight effect.
    /// </summary>
    public void RestoreHO(){
        if (hos != null && hos.Length > 0)        {
	        for (int i=0;i<hos.Length; i++){
		        hos[i].ConstantOffImmediate();
	        }        
        }        
	    if (CameraFollow.Instance.highlightEffect != null){
		    CameraFollow.Instance.highlightEffect.enabled = false;
		    CameraFollow.Instance.useHighlight = false;
	    }
    }

	/// <summary>
	/// Death teardown. Each FSM is stopped and disabled with RestartOnEnable set, so a later enable
	/// starts from its start state. The method then counts boss kills, restores the boss UI,
	/// dispatches MonsterDieEvent, records the death position and removes the monster from
	/// MonsterManager.
	/// </summary>
	public void RecycleAsset(){
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM!=null){
				aiFSMs[i].aiFSM.Fsm.RestartOnEnable= true;
				aiFSMs[i].aiFSM.Fsm.Stop();
				aiFSMs[i].aiFSM.enabled=false;
			}
		}
        if (!targetTrans.gameObject.activeSelf)
        {
            targetTrans.gameObject.SetActive(true);//被隐藏漩涡抓住的怪物死亡前重新激活
        }
		if(isBoss)
		{
			GameDataManager.addVal(G_DataType.killedBossNum,1);
			if(LTUIInterface.instance!=null)
			{
				LTUIInterface.instance.HideBossHealth();
				if(needResumeTargetProgress && GameRunUI.instance != null) GameRunUI.instance.TargetProgress.SetActive(true);
			}
		}
		GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(this));
		LevelModelManager.Instance.lastDieMonsterPos = monsterTrans.position;

        MonsterManager.Instance.RemoveMonster(this);
        
        MonsterManager.Instance.RemoveMonsterOutGround(self);
	}
	
	/// <summary>
	/// Stops the FSMs the same way as RecycleAsset. It does no boss bookkeeping and makes no
	/// RemoveMonster call.
	/// </summary>
	public void RacycleAssetOutWave(){
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM!=null){
				aiFSMs[i].aiFSM.Fsm.RestartOnEnable= true;
				aiFSMs[i].aiFSM.Fsm.Stop();
				aiFSMs[i].aiFSM.enabled=false;
			}
		}
		// !(bombRange > 0) is true for zero, for negative values and for NaN. Only then does the
		// monster fire the die event and leave the ground list.
		if(!(bombRange>0)){
			GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(this));
			LevelModelManager.Instance.lastDieMonsterPos = monsterTrans.position;
			MonsterManager.Instance.RemoveMonsterOutGround(self);
		}
        
	}

	public void ShowHurtSpecialEffect(Vector3 showPos)
	{
		if(specialHurtEffect != null){
			GameObject go = (GameObject)Instantiate(specialHurtEffect);
			go.transform.parent = null;
			go.transform.position = showSpecialHurtEffectPos.position;
		}
	}

    /// <summary>
    /// A positive value makes RacycleAssetOutWave skip its die-event path.
    /// </summary>
    public float bombRange;
    public float bombDamage;

    public GameObject hurtEffect;

	public HPBarCtrl HPBar;
    public Transform HPTrans;
    
    public GameObject ExploreEffect;
    public Transform ExploreEffectTrans;
    
    public MonsterIdleMoveComponent idleMoveComponent;
    public bool useDeadFadeOut = false;
    
    private float fadeAlpha;
    private Shader FadeShader;
    private Shader OriShader;

	private bool sendEscapePos=false;

	public GameObject throwStonePrefab;
	public Transform throwMonsterPos;
    //当怪物受到特殊伤害的时候显示
    public GameObject specialHurtEffect;
    public Transform showSpecialHurtEffectPos;

    public AudioClip openShoutAudio;//感知到玩家时的声音

    public bool useDazeState=false;

    public bool needSendEscapePos=false;

	
	protected Transform self;//自己
	private AudioSource audioSource;
	/// <summary>
	/// Mirrors the last FSM's 血量 after damage. HP bars and weak-point tiers are computed from it.
	/// </summary>
	public float curHealth;//当前怪物血量
	
	private int obstacleLayer; //障碍物层级，检查障碍物
	private Vector3 oriModelScale;

    public bool needInitSelf;
	/// <summary>
	/// Built in Awake. Several methods loop over it without a null check, so none of them may run
	/// before Awake.
	/// </summary>
	private PlayMakerConfig[] aiFSMs;

	public GameObject targetCross;

	public float disToPlayer;

    public float afterMoveEndWaitTime;//总移动结束后等待时间
    public bool HurtStillMove=false;//受伤不停止移动，继续移动

    public Timeline timeline;

	private Vector3 dir = new Vector3(0,0,1);

	private Vector3 tempPos;

	/// <summary>
	/// True while this component has paused its FSMs, so Update changes the pause flag only on
	/// transitions.
	/// </summary>
	private bool hadPaused;

    /// <summary>
    /// OnSkillHit sets it to 5 s. Update counts it down only while the game is running, and a new
    /// skill hit lands only once it is below 0.1.
    /// </summary>
    protected float skillHurtProtectedTime;//技能命中保护时间

	private string curAnimClipName;

	private float toffsetAng;
	private Vector3 RTPos;

	private bool isAwaked = false;

	private string moveAnimName;
	private Vector2 tempmonsterPos,temptargetPos;

	private float curRunAfterSpeed;
	/// <summary>
	/// Set by the first RunAfter or RunForward call in a frame and cleared in Update.
	/// </summary>
	protected bool hadRunAfteredInCurFrame = false;
	public float normalRunAfterSpeed = 40;
	protected Vector3 preTrackPosition;
	protected Vector3 moveDirect;
	protected Quaternion targetRot;
	protected EnemyTrackInfo enemyTrackInfo=null;
	/// <summary>
	/// The monster's sideways and vertical offset from the track line. GetEnemyTrackInfo computes
	/// them and GetEnemyTrackPosition applies them again.
	/// </summary>
	protected float trackShift;
	protected float trackHeight;

	private string curAniClipName;
	
	private Vector3 temptarget;
	private int pathId;
	private float wayDistance;
	private float curWayDistance;
	
	private Vector3 wayDir;
	private float defalutCheckWidth = 15;

	private Transform mt;

	/// <summary>
	/// dropItemNum is a 1-based group index, not a count. With 4 groups, values 1 to 4 select
	/// indices 0 to 3, and any other value drops nothing. dropItemId must be at least 1.
	/// </summary>
	public void DoDropLogic()
	{
		if(dropType==DropType.无)
			return;
		if(dropItemNum<1 || dropItemNum>EnemyLostItemManager.instance.lostItemGroups.Length)
			return;
		if(dropItemId<1)
			return;

		EnemyLostItemGroup group = EnemyLostItemManager.instance.lostItemGroups [dropItemNum - 1];
		if (group == null) return;
		group.CreateItems(dropItemPos.position, CameraFollow.Instance.cam.transform.rotation,dropType,dropItemId);
	}

	public bool isBoss;

    /// <summary>
    /// Health tiers. Callers take the first entry whose HpPercent is below the current health
    /// fraction and fall back to entry 0 when none is below.
    /// </summary>
    public WeakPointConfig[] weakPointCfg;
    public GameObject WPPrefab;
    private int targetWeakPointNum;
    private List<int> weakPosIndexs ;
    private int wpIndex;
    List<GameObject> weakPointObjs;
    private float hpPercent;//怪物当前健康百分比
    private float targetHurtHp;//弱点摧毁后怪物扣除的血量

    public bool isShowWeakPoint = false;

    public float modelSize;//怪物大小

    /// <summary>
    /// Chooses a tier from the health fraction, hides any weak points already shown, and spawns num
    /// distinct random points, capped at the tier's point count. For example, with health 100,
    /// weakPointHpPercent 0.1 and num 3, each point has 10 HP, and destroying all of them removes
    /// targetHurtHp, which is 30 unless hurtHpPercent is positive.
    /// </summary>
    public void ShowRandomWeakPoints(int num,float changeColorTime=0)
    {
        int index = 0;

        // With tiers at 0.7, 0.4 and 0, a health of 50% matches index 1, since 0.5 > 0.4. A health
        // of exactly 70% also matches index 1, because the test is strictly greater.
        hpPercent = curHealth / health;
        for (int i = 0; i < weakPointCfg.Length; i++)
        {
            if (hpPercent > weakPointCfg[i].HpPercent)
            {
                index = i;
                break;
            }
        }
        weakPosIndexs = new List<int>();
        
        if (weakPointObjs != null && weakPointObjs.Count>0)
        {
            HideWeakPoints();
        }

        weakPointObjs = new List<GameObject>();

        if (num > weakPointCfg[index].weakPoints.Length)
        {
            num = weakPointCfg[index].weakPoints.Length;
        }
        targetWeakPointNum = num;

        // A positive hurtHpPercent fixes the total loss at that share of the maximum health.
        // Otherwise the loss scales with the number of points shown.
        if (weakPointCfg[index].hurtHpPercent > 0)
            targetHurtHp = health * weakPointCfg[index].hurtHpPercent;
        else
            targetHurtHp = health * weakPointCfg[index].weakPointHpPercent * num;

        // Repeated random indices are retried by stepping i back, and the loop ends once num
        // distinct indices are placed. The cap above guarantees that enough distinct indices
        // exist.
        for (int i=0;i<num;i++)
        {
            wpIndex = UnityEngine.Random.Range(0, weakPointCfg[index].weakPoints.Length);
            if (weakPosIndexs.Contains(wpIndex))
            {
                i--;
                continue;
            }
            weakPosIndexs.Add(wpIndex);

            GameObject WPObj = (GameObject)GameObject.Instantiate(WPPrefab, weakPointCfg[index].weakPoints[wpIndex].position, Quaternion.identity);
            WPObj.transform.parent = weakPointCfg[index].weakPoints[wpIndex];
            WPObj.transform.localScale = Vector3.one;
            AttackPointCtrl ctrl = WPObj.GetComponent<AttackPointCtrl>();
            ctrl.Health = health * weakPointCfg[index].weakPointHpPercent;
            // Each point calls OnOneWeakPointDestroy when it is destroyed, which counts down
            // targetWeakPointNum.
            ctrl.Init(OnOneWeakPointDestroy, oriModelScale.x, monsterTrans);
            ctrl.changeColorTime = changeColorTime;
            
            weakPointObjs.Add(WPObj);
            
        }
        // The tutorial keeps appearing until its end callback stores 1 under this PlayerPrefs key.
        if(PlayerPrefs.GetInt("TutorialStep_WeakPoint",0)==0)
            Invoke("ShowWeakPointTutotial", 0.2f);
         
        isShowWeakPoint = true;
    }
    /// <summary>
    /// Points the click tutorial at the first spawned weak point.
    /// </summary>
    public void ShowWeakPointTutotial()
    { 
        if(GuidUI.Instance!=null)
            GuidUI.Instance.Show(UITutorialType.ClickTutorial, weakPointObjs[0], Vector3.zero, Camera.main, WeakPointTutotialEnd);
    }
    public void WeakPointTutotialEnd()
    {
        PlayerPrefs.SetInt("TutorialStep_WeakPoint",1);
    }
    /// <summary>
    /// Sends a fixed hit of 3 to each live point. Whether a point is destroyed depends on that
    /// point's own health.
    /// </summary>
    public void IptvDestroyAllWeakPoint()
    {
        for (int i = 0; i < weakPointObjs.Count; i++)
        {
            if (weakPointObjs[i] != null)
            {
                weakPointObjs[i].SendMessage("OnBulletHurt", 3, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
    public void DestroyAllWeakPoint()
    {
        for (int i = 0; i < weakPointObjs.Count; i++)
        {
            if (weakPointObjs[i] != null)
                weakPointObjs[i].SendMessage("OnBulletHurt", 10000, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Earlier calls only decrement the counter. On the last point, the monster loses targetHurtHp
    /// from each FSM's 血量, clamped at 0, every FSM receives 攻击被打断, and the bar updates.
    /// </summary>
    public void OnOneWeakPointDestroy()
    {
        targetWeakPointNum--;
        if (targetWeakPointNum == 0)
        {
            isShowWeakPoint = false;
			
            for(int i=0;i<aiFSMs.Length;i++)
            {
                if (aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量") != null)
                {
                    curHealth = aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value;
                    curHealth -= targetHurtHp;
                    if (curHealth < 0)
                        curHealth = 0;
                    aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value = curHealth;
                }
                aiFSMs[i].aiFSM.SendEvent("攻击被打断");
            }
            if(isBoss && LTUIInterface.instance!=null)
                LTUIInterface.instance.SetBossHealth(curHealth,health,bossType);
			else
            	HPBar.SetValue(curHealth / health);

            if (hurtEffect != null)
            {
                GameObject go = (GameObject)Instantiate(hurtEffect);
                go.transform.position = monsterTrans.position;
                go.transform.localScale = Vector3.one;
            }
        }
    }
    /// <summary>
    /// Destroys the shown points that still exist and then empties the list.
    /// </summary>
    public void HideWeakPoints()
    {
        if (weakPointObjs != null && weakPointObjs.Count > 0)
        {
            foreach (GameObject go in weakPointObjs)
            {
                if (go != null)
                    GameObject.Destroy(go);
            }
        }
        weakPointObjs.Clear();
    }
    /// <summary>
    /// True only for a two-point mover whose attribute uses parabolic movement.
    /// </summary>
    public bool IsJump()
    {
        if (idleMoveComponent != null)
        {
            if (idleMoveComponent.type == ObstacleMoveType.两点移动)
            {
                if (idleMoveComponent.moveObstacleAttribute != null)
                {
                    return idleMoveComponent.moveObstacleAttribute.useParaCurveMove;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Lowers health to the current tier's threshold instead of applying a fixed amount. It ignores
    /// isInvincible, hurtDistance and bossCanBeHurt, and it sends 攻击被打断 to every FSM, whether
    /// enabled or not.
    /// </summary>
    public void OnSkillHit(){
        if (skillHurtProtectedTime < 0.1f)
        {
            int index = 0;

            hpPercent = curHealth / health;
            for (int i = 0; i < weakPointCfg.Length; i++)
            {
                if (hpPercent > weakPointCfg[i].HpPercent)
                {
                    index = i;
                    break;
                }
            }
            // With health 100, curHealth 60 and tiers 0.7, 0.4 and 0, index 1 gives hurt = 60 -
            // 0.4 * 100 = 20.
            float hurt=curHealth-weakPointCfg[index].HpPercent*health;

            for (int i = 0; i < aiFSMs.Length; i++)
            {
                if (aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量") != null)
                {
                    curHealth = aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value;
                    curHealth -= hurt;
                    if (curHealth < 0)
                        curHealth = 0;
                    aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value = curHealth;
                }
                aiFSMs[i].aiFSM.SendEvent("攻击被打断");
            }

			if(isBoss && LTUIInterface.instance!=null)
				LTUIInterface.instance.SetBossHealth(curHealth,health,bossType);
			if (hurtEffect != null)
            {
                GameObject go = (GameObject)Instantiate(hurtEffect);
                go.transform.position = monsterTrans.position;
                go.transform.localScale=Vector3.one;
			}

            // Further skill hits are ignored until Update has counted this down below 0.1.
            skillHurtProtectedTime = 5f;
        }
    }

    /// <summary>
    /// Sets 血量 to zero in each enabled FSM that has it and sends 受伤, so the FSM handles the hit at
    /// zero health. Disabled FSMs are left untouched.
    /// </summary>
    public void OnSkillKilled()
    {
        for (int i = 0; i < aiFSMs.Length; i++)
        {
            if (aiFSMs[i].aiFSM.enabled && aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量") != null)
            {
                curHealth = 0;
                if (isBoss && LTUIInterface.instance != null)
                    LTUIInterface.instance.SetBossHealth(curHealth, health, bossType);
                else
                    HPBar.SetValue(curHealth / health);
                aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value = curHealth;
                aiFSMs[i].aiFSM.SendEvent("受伤");

                if (hurtEffect != null)
                {
                    GameObject go = (GameObject)Instantiate(hurtEffect);
                    go.transform.position = monsterTrans.position;
                    go.transform.localScale = Vector3.one;
                }
                if (targetCross != null)
                {
                    targetCross.SetActive(false);
                }
            }
        }
    }
	
    /// <summary>
    /// Runs the same zero-health sequence as OnSkillKilled.
    /// </summary>
    public void OnForceKilled()
    {
        for (int i = 0; i < aiFSMs.Length; i++)
        {
            if (aiFSMs[i].aiFSM.enabled && aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量") != null)
            {
                curHealth = 0;
                if (isBoss && LTUIInterface.instance != null)
                    LTUIInterface.instance.SetBossHealth(curHealth, health, bossType);
                else
                    HPBar.SetValue(curHealth / health);
                aiFSMs[i].aiFSM.FsmVariables.FindFsmFloat("血量").Value = curHealth;
                aiFSMs[i].aiFSM.SendEvent("受伤");

                if (hurtEffect != null)
                {
                    GameObject go = (GameObject)Instantiate(hurtEffect);
                    go.transform.position = monsterTrans.position;
                    go.transform.localScale = Vector3.one;
                }
                if (targetCross != null)
                {
                    targetCross.SetActive(false);
                }
            }
        }
    }

	/// <summary>
	/// Returns the track point plus the saved sideways and vertical offsets, turned by the model's
	/// current rotation.
	/// </summary>
	protected Vector3 GetEnemyTrackPosition()
	{
	   return enemyTrackInfo.GetCurrentPosition()+monsterTrans.rotation*Vector3.right*trackShift+monsterTrans.rotation*Vector3.up*trackHeight;
	}

	/// <summary>
	/// Advances the mover by speedPercent and reports whether its path has ended. A mover set to
	/// destroy itself at the end removes the monster, lowers the level's target count and counts
	/// the monster as removed. With no mover, the method returns true at once.
	/// </summary>
	public bool UpdateMove(float speedPercent){
		if(idleMoveComponent != null){
			idleMoveComponent.UpdateMove (speedPercent); 
			if(idleMoveComponent.isMoveEnd){
				if(idleMoveComponent.needDestroyWhenMoveEnd){
					LevelModelManager.Instance.ReduceTargetNum (1);
					MonsterManager.Instance.monsterRemovedNum++;
					Destroy (gameObject);
				}
			}
			return idleMoveComponent.isMoveEnd;
		}
		else
			return true;
	}
	
	
	/// <summary>
	/// Plays the path backwards by passing the negated percent.
	/// </summary>
	public bool MoveBack(float backSpeedPercent){
		if(idleMoveComponent != null){
			idleMoveComponent.UpdateMove (-backSpeedPercent); 
			return idleMoveComponent.isMoveEnd;
		}
		else
			return true;
	}
	
	/// <summary>
	/// Only monsters that must be woken subscribe to MONSTER_AWAKE_EVENT, and OnDisable removes the
	/// listener again.
	/// </summary>
	private void OnEnable()
	{
		if(isNeedAwake)
		{
			GameEventDispatcher.addListener("MONSTER_AWAKE_EVENT", OnFindPlayer);	
		}
	}
	
	private void OnDisable()
	{
		if(isNeedAwake)
		{
			GameEventDispatcher.removeListener("MONSTER_AWAKE_EVENT", OnFindPlayer);
		}
	}
	
	
	/// <summary>
	/// The sender must be the GameObject that caused the wake. A monster within AwakeDistance of it
	/// is woken once: 被惊醒 is set in its FSMs and its mover is enabled. With AwakeDistance 150, a
	/// distance of 149 wakes the monster and 151 does not.
	/// </summary>
	private void OnFindPlayer(object sender, GameEvent evt)
	{
		// A monster whose transforms are both gone removes its own subscription.
		if(monsterTrans==null && self==null)// 已经销毁的怪物，不接受
		{
			GameEventDispatcher.removeListener("MONSTER_AWAKE_EVENT", OnFindPlayer);	
			return ;
		}
		GameObject go = sender as GameObject;
		if(Vector3.Distance(go.transform.position, monsterTrans.position) > AwakeDistance)
			return ;
		if(isAwaked)
			return ;

		isAwaked = true;
		SetFsmBool("被惊醒",true);
		if(idleMoveComponent != null)
			idleMoveComponent.enabled = true;
	}
	
	/// <summary>
	/// Counts a wave-born monster as removed at most once, however often this is called.
	/// </summary>
	public void AddDieCount(){
		if (isBornInWave) {
			MonsterManager.Instance.monsterRemovedNum++;
			isBornInWave=false;
		}
	}
	
	/// <summary>
	/// Spawns the stone prefab at throwMonsterPos and registers OnStoneDestroy as its callback.
	/// </summary>
	public void ThrowLittlrMonster(){
		HowinLog.Log("扔小怪");
		GameObject go = (GameObject)Instantiate(throwStonePrefab,  throwMonsterPos.position,throwMonsterPos.rotation);

		BossGolzaStoneCtrl ctrl = go.GetComponent<BossGolzaStoneCtrl>();
		ctrl.Init(Vector3.zero, OnStoneDestroy);
	}
	
	private void OnStoneDestroy() {
		HowinLog.Log("OnStoneDestroy");
	}
	
	public void ShowTargetCross()
	{
		if(targetCross != null)
		{
			targetCross.gameObject.SetActive(true);
		}
	}
	
	public void SetInvincible(bool _invincible)
	{
		isInvincible = _invincible;
	}

	/// <summary>
	/// Chases the player along the road. Only the first call in a frame acts, and only while the
	/// game is running outside Defense mode. The track is moved backwards by speed times deltaTime,
	/// the model snaps to the track position, and the model turns toward its motion with a
	/// 5*deltaTime lerp.
	/// </summary>
	public void RunAfter(bool isRush)
	{
		if(hadRunAfteredInCurFrame)
			return;
		//mode==GameMode.Defense设计不该怪物追玩家
		if(Master.GameState==GameState.Running&& Master.gameMode!=GameMode.Defense){
			if (enemyTrackInfo == null) {
				InitTrackInfo ();
				if(enemyTrackInfo==null){
					HowinLog.Log(self.name+":没有获取到道路信息！检查追赶起始点位置！");
				}
			}
			
			hadRunAfteredInCurFrame = true;
            // Player speed 30 plus towardSpeed 10 while rushing gives 40, and over
            // normalRunAfterSpeed 40 the animation plays at rate 1.0.
            curRunAfterSpeed = PlayerControl.Instance.currentSpeed+(isRush?towardSpeed:0);
			UpdateAnimationSpeed(curRunAfterSpeed/normalRunAfterSpeed);
			MoveBack(enemyTrackInfo,curRunAfterSpeed*Time.deltaTime,true);		
			
			monsterTrans.position = GetEnemyTrackPosition();
			moveDirect = monsterTrans.position - preTrackPosition;
			// LookRotation is given only a nonzero direction. When the monster did not move, the
			// target rotation falls back to identity.
			if(moveDirect!=Vector3.zero){
				targetRot = Quaternion.LookRotation(moveDirect);
			}
			else{
				targetRot =Quaternion.identity;
			}
			monsterTrans.rotation =  Quaternion.Lerp(monsterTrans.rotation,targetRot,5f*Time.deltaTime);
			preTrackPosition = monsterTrans.position;
		}
	}
	
	/// <summary>
	/// Uses the same frame guard and speed rule as RunAfter, but without the rush bonus.
	/// </summary>
	public void RunForward(bool runSelf)
	{
		if(hadRunAfteredInCurFrame)
			return;
		//mode==GameMode.Defense设计不该怪物追玩家			
		if(Master.GameState==GameState.Running&& Master.gameMode!=GameMode.Defense){
			if (enemyTrackInfo == null) {
				InitTrackInfo ();
				if(enemyTrackInfo==null){
					HowinLog.Log(self.name+":没有获取到道路信息！检查追赶起始点位置！");
				}
			}
			
			hadRunAfteredInCurFrame = true;
            curRunAfterSpeed = PlayerControl.Instance.currentSpeed;
			UpdateAnimationSpeed(curRunAfterSpeed/normalRunAfterSpeed);
			MoveForward(enemyTrackInfo,curRunAfterSpeed*Time.deltaTime,true);	
			
			// runSelf moves and turns the root transform, while the else branch moves only the
			// model.
			if(runSelf){
				self.position = GetEnemyTrackPosition();
				moveDirect = self.position - preTrackPosition;
				if(moveDirect!=Vector3.zero){
					targetRot = Quaternion.LookRotation(moveDirect);
				}
				else{
					targetRot =Quaternion.identity;
				}
				self.rotation =  Quaternion.Lerp(self.rotation,targetRot,5f*Time.deltaTime);
				preTrackPosition = self.position;
			}
			else{
				monsterTrans.position = GetEnemyTrackPosition();
				moveDirect = monsterTrans.position - preTrackPosition;
				if(moveDirect!=Vector3.zero){
					targetRot = Quaternion.LookRotation(moveDirect);
				}
				else{
					targetRot =Quaternion.identity;
				}
				monsterTrans.rotation =  Quaternion.Lerp(monsterTrans.rotation,targetRot,5f*Time.deltaTime);
				preTrackPosition = monsterTrans.position;
			}
		}
	}
	
	/// <summary>
	/// Finds an Animation in the children when none is set. Only the first playing clip receives
	/// the rate.
	/// </summary>
	private void UpdateAnimationSpeed(float speedRate)
	{
		if (anim == null) {
			anim = GetComponentInChildren<Animation>();
			if(anim==null)
				return ;
		}
		curAniClipName = GetCurrentPlayingAnimationClip (anim);
		if(curAniClipName!=string.Empty)
			anim[curAniClipName].speed = speedRate;
	}

	//恢复速度
	private void ResetAnimationSpeed(float speed)
	{
		if (anim == null) 
			return ;
		foreach(AnimationState ani in anim){
			if(ani!=null)
				ani.speed=speed;
		}
	}	

	public void InitRunAfter()
	{
	}

	/// <summary>
	/// Resets preTrackPosition so that the first movement's direction is measured from the current
	/// spot. The track info comes from the given transform, or from monsterTrans when none is
	/// given.
	/// </summary>
	public void InitTrackInfo(Transform monterTr=null)
	{
		enemyTrackInfo = GetEnemyTrackInfo (monterTr);
		if (monterTr == null)
			preTrackPosition = monsterTrans.position;
		else
			preTrackPosition = monterTr.position;
	}


	/// <summary>
	/// Finds the road segment under the transform. In the ground's local space it splits the hit
	/// point's offset from the segment start into distance along the segment, a signed sideways
	/// shift and a height above the line. When nothing is hit or no segment matches, only
	/// RefreshGroundNode runs.
	/// </summary>
	private EnemyTrackInfo GetEnemyTrackInfo(Transform monterTr=null){
		EnemyTrackInfo eInfo = new EnemyTrackInfo ();
        
		if (monterTr == null) {
			mt = monsterTrans;
		} else
			mt = monterTr;
        // The ray starts 3 units above along the transform's own up axis and reaches 500 units
        // down, hitting only the Ground and Default layers.
        temptarget = mt.position +  mt.up*3;
        RaycastHit hit;
		if(Physics.Raycast(temptarget,-mt.up,out hit,500,(1 << LayerMask.NameToLayer ("Ground"))|(1 << LayerMask.NameToLayer ("Default")))){
			
			eInfo.curGround = hit.collider.GetComponentInParent<Ground>();
		    pathId = GetPathId(hit.collider,hit.point);
			eInfo.curGroundNodes = eInfo.curGround.trackNodes[pathId-1].nodes;
		
			Vector3 monsterPos = eInfo.curGround.transform.InverseTransformPoint (mt.position);
			Vector3 groundHitPos = eInfo.curGround.transform.InverseTransformPoint (hit.point);
			
			// A result of -1 means no segment quad contains the hit, so no offsets are computed.
			int waypointIndex = GetWaypointIndex(eInfo.curGroundNodes,hit.point);
			if(waypointIndex < 0){
				RefreshGroundNode(eInfo);
				return eInfo;
			}
			eInfo.trackPoint.curIndex = waypointIndex;
			wayDistance = Vector3.Distance(eInfo.curGroundNodes[eInfo.trackPoint.curIndex].position, eInfo.curGroundNodes[eInfo.trackPoint.curIndex+1].position);
			
            Vector3 curWayStartPos = eInfo.curGround.transform.InverseTransformPoint(eInfo.curGroundNodes[eInfo.trackPoint.curIndex].position);
            Vector3 curWayEndPos = eInfo.curGround.transform.InverseTransformPoint(eInfo.curGroundNodes[eInfo.trackPoint.curIndex + 1].position);
			
            wayDir = (curWayEndPos - curWayStartPos).normalized;
			Vector3 wayDirEx = groundHitPos - curWayStartPos;
            float angle = Vector3.Angle(wayDir, wayDirEx);
            // In Unity's left-handed axes, a hit to the right of the segment direction gives a
            // positive cross y and so a negative angle. A hit to the left gives a positive angle.
            float hurtDir = Vector3.Dot(Vector3.up, Vector3.Cross(wayDir, wayDirEx)) < 0 ? 1 : -1;
            angle *= hurtDir;
			
            float groundHitDistanceFromStart = wayDirEx.magnitude;
			
            // For example, an offset of length 10 at 30 degrees gives 8.66 along the segment and a
            // shift of 5 sideways.
            curWayDistance = groundHitDistanceFromStart * Mathf.Cos(angle * Mathf.Deg2Rad);
			eInfo.trackPoint.deltaDistance = curWayDistance;
			//偏移线路		
			
            trackShift = groundHitDistanceFromStart * Mathf.Sin(angle * Mathf.Deg2Rad);
			//偏移高度
			
            trackHeight = monsterPos.y - (curWayStartPos+wayDir*curWayDistance).y;
		}


		RefreshGroundNode(eInfo);

		
		return eInfo;
	}



	/// <summary>
	/// A BuildPathSelect on the collider takes priority. Otherwise the id is parsed from an
	/// ancestor named like "track2": the great-grandparent for RoadShoulder colliders, else the
	/// grandparent. Any other characters left in that name make int.Parse throw FormatException.
	/// The id is 1-based.
	/// </summary>
	public int GetPathId(Collider collider,Vector3 hitPoint)
	{
		BuildPathSelect bps = collider.GetComponent<BuildPathSelect>();
		if(bps != null)
			return bps.pathId;
		else if(collider.name.Contains("RoadShoulder")){
			return int.Parse(collider.transform.parent.parent.parent.name.Replace("track",""));			
		}
		else
		{
			return int.Parse(collider.transform.parent.parent.name.Replace("track",""));
		}
	}

	/// <summary>
	/// Returns the first segment i whose check quad, 15 units wide on each side, contains pos, or
	/// -1 if none does. With fewer than two nodes the loop never runs, so the result is -1.
	/// </summary>
	public int GetWaypointIndex(Transform[] trackNode,Vector3 pos)
    {
		for(int i=0;i<trackNode.Length-1;i++){
			if (i==0 && GroundUtil.IsPointInQuad(pos,trackNode[0],trackNode[1],defalutCheckWidth,defalutCheckWidth)||
				i==trackNode.Length-2 && GroundUtil.IsPointInQuad(pos,trackNode[i].position,trackNode[i+1],defalutCheckWidth,defalutCheckWidth)) {
				return i;
			}
			if (i < trackNode.Length - 2) {
				if(GroundUtil.IsPointInQuad(pos,trackNode[i].position,trackNode[i+1].position,trackNode[i+2].position,defalutCheckWidth,defalutCheckWidth)){
					return i;
				}
			}
		}

		return -1;
	}

	
	/// <summary>
	/// Returns the absolute value of the difference between the player's track info and this
	/// monster's track info.
	/// </summary>
	public float GetRoadDistanceWithPlayer()
	{
		return Mathf.Abs(PlayerControl.Instance.playerTrackInfo - enemyTrackInfo);
	}

	/// <summary>
	/// Gates only bullet damage on bosses. Skill hits and weak-point damage ignore it.
	/// </summary>
	public bool bossCanBeHurt = false;
	public void SetCanBeHurt(bool canbehurt)
	{
        bossCanBeHurt = canbehurt;
	}

	public bool isFly;

	private bool DontShowFinishCG;
	public void DoGameFinish()
	{
		LevelModelManager.Instance.OnLevelEnd (DontShowFinishCG);
	}

	/// <summary>
	/// Disables pausing at once, then after delay seconds ends the level with the stored cut-scene
	/// flag.
	/// </summary>
	public void GameFinish(float delay,bool DontShowFinishCG)
	{
		Master.canPause = false;
		this.DontShowFinishCG = DontShowFinishCG;
		Invoke ("DoGameFinish", delay);
	}

	/// <summary>
	/// Sends the event only to FSMs that are enabled.
	/// </summary>
	public void SendEventByName(string eventname)
	{
		for(int i=0;i<aiFSMs.Length;i++){
			if(aiFSMs[i].aiFSM.enabled){
				aiFSMs[i].aiFSM.SendEvent(eventname);              
            }
        }
	}

	public void OpenRoadLoop()
	{
		GroundManager.Instance.RoadLoop = true;
	}

	public void CloseRoadLoop()
	{
		GroundManager.Instance.RoadLoop = false;
	}

	/// <summary>
	/// Returns 0 in Defense mode and the player's state speed otherwise.
	/// </summary>
	public float GetPlayerCurSpeed()
	{
		if(Master.gameMode==GameMode.Defense){
			return 0;
		}
		return PlayerControl.Instance.characterState.speed;
	}

	/// <summary>
	/// Returns the speed of the active path type. towardSpeed is used when the path has ended, when
	/// there is no mover, and for types that have no speed case here.
	/// </summary>
	public float GetMonsterCurSpeed()
	{
		if(idleMoveComponent!=null){
			if(idleMoveComponent.isMoveEnd)
				return towardSpeed;
			switch(idleMoveComponent.type)
			{
			case ObstacleMoveType.两点移动:
				return idleMoveComponent.moveObstacleAttribute.Speed;
			case ObstacleMoveType.向目标移动:
				return idleMoveComponent.move2TargetAttribute.speed;
			case ObstacleMoveType.曲线移动:
				return idleMoveComponent.splineObstacleAttribute.speed;
			case ObstacleMoveType.折线移动:
				return idleMoveComponent.lineMoveObstacleAttribute.speed;
			default:
				return towardSpeed;
			}
		}
		return towardSpeed;
	}

    /// <summary>
    /// Registers OnSetFixTargetPos, which writes each corrected position into the FSMs' 修正目标位置.
    /// RemoveMonsterPosFix unregisters it.
    /// </summary>
    public void AddMonsterPosFix()
    {
		if (MonsterPosFixManager.instance != null)
			MonsterPosFixManager.instance.AddMonsterPosFixInfo (this, OnSetFixTargetPos);
	}

	public void OnSetFixTargetPos(Vector3 tpos)
	{
		SetFsmVector3 ("修正目标位置", tpos);
	}

	public void RemoveMonsterPosFix()
	{
		if (MonsterPosFixManager.instance != null)
			MonsterPosFixManager.instance.RemoveMonsterPosFixInfo (this);
	}
}
