/*
 * Plays the player model's skill presentations and finishes them later. There are three skills:
 * the role skill, the weapon skill and a screen-clearing skill, and each start method refuses to
 * run while either of the other two is flagged. LateUpdate or the ScanEnemy coroutine finishes
 * them: it undoes the model's local z shift, resets the animator and invokes the one stored end
 * callback. Character events from GameEventDispatcher are registered in Start and removed in
 * OnDestroy. They are filtered by the owning CharacterControl and turned into AnimatorControl
 * calls. The remaining methods switch weapons, wings, the tank and the bullet emitters, scale the
 * model and play show or fly animations, and all of them need aniControl, which comes from Awake,
 * Init or InitAniControl.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class PlayerModelController : MonoBehaviour {
    /// <summary>
    /// Owning character, set by Init. The event handlers compare each incoming event's
    /// characterCtrl against it by reference and ignore events for any other character.
    /// </summary>
    private CharacterControl charactorCtrl;
    [HideInInspector]
    public int roleIndex;
	public BulletEmitter[] BulletEmitters;
    public GameObject[] weapon;
    /// <summary>
    /// Signature for the end callback that the skill start methods receive.
    /// </summary>
    public delegate void OnLevelCGEnd();
	/// <summary>
	/// Single callback shared by all three skill paths. Each start overwrites it, and whichever
	/// finishing code runs invokes whatever was stored last.
	/// </summary>
	private OnLevelCGEnd OnSkillAniEnd;
	public Animation SkillCamAni;
	public Camera SkillCloseUpCamera;
    public Animation CameraTargetAni;
    /// <summary>
    /// Read in two ways: as a normalized animation time for the role skill and for
    /// UpdateEquipSkillParicle, but as seconds spent in the Skill-tagged state for the
    /// screen-clearing skill.
    /// </summary>
    public float EndTime;
    /// <summary>
    /// Index of the next ATMParticleConfigs entry to spawn. It is reset to 0 when the role skill or
    /// the screen-clearing skill starts.
    /// </summary>
    private int particleStep;
    
    /// <summary>
    /// Timed effects for the skill animation. They are spawned in array order as the state's
    /// normalized time passes each entry's time.
    /// </summary>
    public ATMParticleConfig[] ATMParticleConfigs;
    AnimatorControl aniControl = null;
    /// <summary>
    /// Each of these three flags marks one running skill presentation, and LateUpdate finishes
    /// whichever flag is set.
    /// </summary>
    bool isPlaySkilling = false;
    bool isWeaponSkilling = false;
    bool isPlayNewSkilling;
    /// <summary>
    /// Seconds counted while the screen-clearing skill's animator state is tagged Skill; compared
    /// with EndTime.
    /// </summary>
    float timer;
    /// <summary>
    /// Cached from Camera.main when the screen-clearing skill starts. ScanEnemy uses it for every
    /// world-to-screen projection.
    /// </summary>
    Camera mainCamera;
    public GameObject[] weaponParticles;
    public GameObject biaojiPrefab;
    public GameObject laserPrefab;
	public GameObject hitObstacleEffect;
    public GameObject HitPetBossPar;
    public Transform HitPetBossTran;
    public GameObject equipSkillPrefab;
    public bool dontShowRoleSkillAction;
    /// <summary>
    /// Number of copies CreateSkill spawns; equipSkillInterval is the wait after each copy and
    /// equipSkillDuration is handed to each copy's CleanObstacleItem.
    /// </summary>
    public int equipSkillCount;
    public float equipSkillInterval;
    public float equipSkillDuration;
    public Animation WeaponSkillCamAni;
    public Camera WeaponSkillCloseUpCamera;
    public GameObject objPlayerWings;
    public GameObject[] objWingsEffect;
    /// <summary>
    /// Subtracted from the animator object's local z while a role or screen-clearing skill plays,
    /// and added back when it ends. WeaponfixZ does the same for the weapon skill. Example: local z
    /// 0 with fixZ 3 gives -3 during the skill and 0 after.
    /// </summary>
    public float fixZ = 3;
    public float WeaponfixZ = 3;
    /// <summary>
    /// Starts the weapon skill: sets the trigger and RoleId, shows the weapon particles, plays the
    /// camera clips, stores the callback and shifts the model by -WeaponfixZ. LateUpdate ends it at
    /// normalized time 0.95, or at once if the current state is not tagged Skill.
    /// </summary>
    public void PlayPlayerWeaponSkillAni(OnLevelCGEnd callback)
    {
        if (isPlaySkilling || isPlayNewSkilling) return;
        // This local shadows the roleIndex field. Example: current role 2 gives RoleId 3;
        // LateUpdate sets RoleId back to 0 at the end.
        int roleIndex = GameDataManager.getCurrentRoleIndex();
        
        aniControl.animator.SetTrigger("WeaponSkillTrigger");
        aniControl.animator.SetInteger("RoleId", roleIndex + 1);
        ShowWeaponParticle();
        if (CameraTargetAni != null)
            CameraTargetAni.Play();
        WeaponSkillCamAni.Play("WeaponSkillAnimation");
        if (WeaponSkillCloseUpCamera != null)
            WeaponSkillCloseUpCamera.enabled = true;
        OnSkillAniEnd = callback;

        // The matching +WeaponfixZ is applied in LateUpdate. Start and end must stay paired, or
        // the model drifts by WeaponfixZ with each skill.
        Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x, 
            aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z - WeaponfixZ);
        aniControl.animator.gameObject.transform.localPosition = localpos;

        isWeaponSkilling = true;
    }
	/// <summary>
	/// Starts the role skill: hides the weapons, plays the per-role clip named SkillCamera_ plus
	/// role + 1 (role 0 plays SkillCamera_1), shifts the model by -fixZ and restarts particle
	/// stepping.
	/// </summary>
	public void PlayPlayerSkillAni(OnLevelCGEnd callback)
	{
        if (isWeaponSkilling || isPlayNewSkilling) return;

        int roleIndex = GameDataManager.getCurrentRoleIndex();
        
		aniControl.animator.SetTrigger("SkillTrigger");
		aniControl.animator.SetInteger("RoleId", roleIndex + 1);
		// Weapons stay hidden for the skill; CheckWeapon reshows them from the stored weapon
		// position when LateUpdate ends it.
		UnloadWeapon();
		CameraTargetAni.Play();
		SkillCamAni.Play("SkillCamera_" + (roleIndex + 1));
		if (SkillCloseUpCamera != null)
			SkillCloseUpCamera.enabled = true;
		OnSkillAniEnd = callback;
        particleStep = 0;

        Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
            aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z - fixZ);
        aniControl.animator.gameObject.transform.localPosition = localpos;

		isPlaySkilling = true;
	}

    /// <summary>
    /// Spawns equipSkillCount copies of equipSkillPrefab at the player's position with the model's
    /// rotation, waiting equipSkillInterval seconds of frame time after each one. Example: 3 copies
    /// at 0.5 s spawn at about 0, 0.5 and 1.0 s, and the coroutine ends near 1.5 s. Nothing spawns
    /// when the prefab is null or the count is 0 or less.
    /// </summary>
    IEnumerator CreateSkill()
    {
        if (equipSkillPrefab != null)
        {
            for (int count = 0; count < equipSkillCount; count++)
            {
                GameObject skill = (GameObject)Instantiate(equipSkillPrefab);
                skill.transform.position = PlayerControl.Instance.trans.position;
                skill.transform.rotation = PlayerControl.Instance.playerModelCtrl.trans.rotation;
                var showSkillMoveCtr = skill.GetComponent<ShowSkillMoveCtr>();
                if (showSkillMoveCtr != null)
                {
                    // DestroyImmediate strips the movement component from the copy at once rather
                    // than at the end of the frame; the rest of the copy is kept.
                    DestroyImmediate(showSkillMoveCtr);
                }
                var cleanObstacle = skill.GetComponent<CleanObstacleItem>();
                if (cleanObstacle != null)
                {
                    // Each copy receives its spawn index (0, 1, 2, ...) and the shared duration.
                    cleanObstacle.Init(count, equipSkillDuration);
                }

                // spawnTimer is local so the clear-skill countdown in LateUpdate keeps its own
                // timer while the clear skill runs.
                float spawnTimer = 0f;
                // The wait also runs after the last copy, so the coroutine outlives the final
                // spawn by one interval.
                while (spawnTimer < equipSkillInterval)
                {
                    spawnTimer += Time.deltaTime;
                    yield return 1;
                }
            }
        }
    }
    //一键击杀最终版
    public void PlayPlayerNewSkillAni(OnLevelCGEnd callback)
    {
        if (isPlaySkilling || isWeaponSkilling) return;
        OnSkillAniEnd = callback;
        particleStep = 0;
        // Without the role action, only the equip copies spawn and the callback runs right away.
        // No flag is set, so LateUpdate has nothing to finish, and neither pausing nor the Root
        // clock is touched.
        if (dontShowRoleSkillAction)
        {
            StartCoroutine("CreateSkill");
            if (OnSkillAniEnd != null)
                OnSkillAniEnd();
        }
        else
        {
            int roleIndex = GameDataManager.getCurrentRoleIndex();

            aniControl.animator.SetTrigger("SkillTrigger");
            aniControl.animator.SetInteger("RoleId", roleIndex + 1);
            // Evaluates the animator at zero delta time so the trigger and RoleId take effect now,
            // instead of at the next animator step before LateUpdate inspects the state tag.
            aniControl.animator.Update(0);
            UnloadWeapon();
            if (CameraTargetAni != null)
                CameraTargetAni.Play();
            if (SkillCamAni != null)
                SkillCamAni.Play("SkillCamera_" + (roleIndex + 1));
            if (SkillCloseUpCamera != null)
            {
                SkillCloseUpCamera.enabled = true;
            }
            Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
                aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z - fixZ);
            aniControl.animator.gameObject.transform.localPosition = localpos;
            // From here until the skill ends, pausing is disabled and the Root clock is paused.
            // The ending path (LateUpdate when there is an equip prefab, ScanEnemy when there is
            // none) restores both.
            isPlayNewSkilling = true;
            Master.canPause = false;
            Singleton<Timekeeper>.instance.Clock("Root").paused = true;
            if (mainCamera == null)
                mainCamera = Camera.main;
            timer = 0;
            // With a prefab, LateUpdate ends the skill after EndTime seconds in the Skill state,
            // or immediately if the current state is not tagged Skill.
            if (equipSkillPrefab != null)
            {
                StartCoroutine("CreateSkill");
            }
            else
            {
                // Without an equip prefab the scan-and-laser sequence runs and ends the skill
                // itself; LateUpdate does not end it on this path.
                StartCoroutine("ScanEnemy");
            }
        }
	}

	/// <summary>
	/// Hides every weapon object and sets the animator weapon position to 0. A null array skips
	/// both steps.
	/// </summary>
	public void UnloadWeapon()
	{
		if (weapon == null)
			return;
		for (int i = 0; i < weapon.Length; i++)
		{
			weapon[i].SetActive(false);
		}
		aniControl.SetWeaponPos(0);
	}
	/// <summary>
	/// Runs after the animator has been evaluated for the frame, so the state info read here is
	/// current. Each of the three blocks below finishes its own skill.
	/// </summary>
	void LateUpdate()
	{
		if (isPlaySkilling)
		{
			// When the current state is not tagged Skill, the else branch ends the skill straight
			// away with the same cleanup as a normal finish.
			if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
			{
                // Example: EndTime 0.9 ends the skill once 90% of the first pass of the clip has
                // played.
                if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= EndTime)
                {
                    isPlaySkilling = false;
                    if (SkillCloseUpCamera != null)
                        SkillCloseUpCamera.enabled = false;
                    Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x, 
                                    aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
                    aniControl.animator.gameObject.transform.localPosition = localpos;
                    // RoleId 0 plus the over trigger take the animator out of the skill;
                    // CheckWeapon then reshows the weapons hidden at the start.
                    aniControl.animator.SetInteger("RoleId", 0);               
                    aniControl.animator.SetTrigger("EquipSkillOverTrigger");
                    if (OnSkillAniEnd != null)
                        OnSkillAniEnd();
                    CheckWeapon();
                }
				else
				{
					// At most one effect spawns per frame. If two entries' times pass in the same
					// frame, the second spawns on the next frame. Example: times 0.2 and 0.5 fire
					// when normalized time first exceeds each.
					if (particleStep < ATMParticleConfigs.Length)
					{   
						if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > ATMParticleConfigs[particleStep].time)
						{
							CreateParticle(ATMParticleConfigs[particleStep]);
							particleStep++;
						}
					}
				}
			}
			else
			{
				isPlaySkilling = false;
				if (SkillCloseUpCamera != null)
					SkillCloseUpCamera.enabled = false;
                Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
                    aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
                aniControl.animator.gameObject.transform.localPosition = localpos;
                aniControl.animator.SetInteger("RoleId", 0);
				aniControl.animator.SetTrigger("EquipSkillOverTrigger");
				if (OnSkillAniEnd != null)
					OnSkillAniEnd();
				CheckWeapon();
			}
		}

        if (isWeaponSkilling)
        {
            if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
            {
                // The weapon skill ends at a fixed normalized time of 0.95, not at EndTime.
                if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.95f)
                {
                    isWeaponSkilling = false;
                    if (WeaponSkillCloseUpCamera != null)
                        WeaponSkillCloseUpCamera.enabled = false;
                    Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x, 
                        aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + WeaponfixZ);
                    aniControl.animator.gameObject.transform.localPosition = localpos;
                    aniControl.animator.SetInteger("RoleId", 0);
                    // The weapon skill uses its own end trigger name and hides the weapon
                    // particles instead of calling CheckWeapon.
                    aniControl.animator.SetTrigger("weaponSkillEndTrigger");
                    HideWeaponParticle();
                    if (OnSkillAniEnd != null)
                    {
                        OnSkillAniEnd();
                    }
                }
            }
            else
            {
                isWeaponSkilling = false;
                if (WeaponSkillCloseUpCamera != null)
                    WeaponSkillCloseUpCamera.enabled = false;
                Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
                        aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + WeaponfixZ);
                aniControl.animator.gameObject.transform.localPosition = localpos;
                aniControl.animator.SetInteger("RoleId", 0);
                aniControl.animator.SetTrigger("weaponSkillEndTrigger");
                HideWeaponParticle();
                if (OnSkillAniEnd != null)
                {
                    OnSkillAniEnd();
                }
            }

        }

        // This block ends the skill only when equipSkillPrefab is set. Without a prefab, neither
        // ending branch here can pass and ScanEnemy ends the skill, but the effect stepping below
        // still runs meanwhile.
        if (isPlayNewSkilling)
        {
            if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
            {
                // Only frames spent in a Skill-tagged state count. Example: EndTime 3 ends the
                // skill after 3 s in that state.
                timer += Time.deltaTime;
                if (timer >= EndTime && equipSkillPrefab != null)
                {
                    
                    isPlayNewSkilling = false;
                    if (SkillCloseUpCamera != null)
                    {
                        SkillCloseUpCamera.enabled = false;
                    }
                    Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
                        aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
                    aniControl.animator.gameObject.transform.localPosition = localpos;
                    // The animator is reset only when the role action was shown.
                    if (!dontShowRoleSkillAction)
                    {
                        aniControl.animator.SetInteger("RoleId", 0);
                        aniControl.animator.SetTrigger("EquipSkillOverTrigger");
                    }                
                    Master.canPause = true;
                    Singleton<Timekeeper>.instance.Clock("Root").paused = false;
                    if (OnSkillAniEnd != null)
                        OnSkillAniEnd();
                    CheckWeapon();
                }
                else
                {
                    // Effect stepping here works the same way as for the role skill.
                    if (particleStep < ATMParticleConfigs.Length)
                    {
                        if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime > ATMParticleConfigs[particleStep].time)
                        {
                            CreateParticle(ATMParticleConfigs[particleStep]);
                            particleStep++;
                        }
                    }
                }
            }
            else if (equipSkillPrefab != null)
            {
                isPlayNewSkilling = false;
                if (SkillCloseUpCamera != null)
                {
                    SkillCloseUpCamera.enabled = false;
                }
                Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
                    aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
                aniControl.animator.gameObject.transform.localPosition = localpos;
                if (!dontShowRoleSkillAction)
                {
                    aniControl.animator.SetInteger("RoleId", 0);
                    aniControl.animator.SetTrigger("EquipSkillOverTrigger");
                }
                
                Master.canPause = true;
                Singleton<Timekeeper>.instance.Clock("Root").paused = false;
                if (OnSkillAniEnd != null)
                    OnSkillAniEnd();
                CheckWeapon();
            }
        }
	}
    /// <summary>
    /// Set by ShowTank and cleared by HideTank.
    /// </summary>
    [HideInInspector]
    public bool driveOnTank = false;
    public GameObject TankObj;
    /// <summary>
    /// Activates every object in weaponParticles. HideWeaponParticle, called when the weapon skill
    /// ends, deactivates them again.
    /// </summary>
    public void ShowWeaponParticle()
    {
        foreach (GameObject particle in weaponParticles)
        {
            particle.SetActive(true);
        }
    }

    public void HideWeaponParticle()
    {
        foreach (GameObject particle in weaponParticles)
        {
            particle.SetActive(false);
        }
    }

    /// <summary>
    /// Spawns one configured effect at its anchor's position, using the prefab's rotation.
    /// </summary>
    void CreateParticle(ATMParticleConfig particleConfig)
    {
        GameObject particleObj = (GameObject)Instantiate(particleConfig.effect_p, particleConfig.parent_t.position, particleConfig.effect_p.transform.rotation);
        // Adds the model's local Euler rotation on top of the prefab's rotation, so the effect
        // turns with the model.
        particleObj.transform.rotation *= Quaternion.Euler(PlayerControl.Instance.playerModelCtrl.trans.localEulerAngles);
        if (particleConfig.isFollow)
        {
            // A following effect is parented to its anchor and given a uniform scale (scale 2
            // gives 2, 2, 2). It then takes the prefab's local rotation, which replaces the
            // rotation set above.
            particleObj.transform.parent = particleConfig.parent_t;
            particleObj.transform.localScale = particleConfig.scale * Vector3.one;
            particleObj.transform.localRotation = particleConfig.effect_p.transform.localRotation;
        }
    }


    /// <summary>
    /// Reuses an AnimatorControl already on the object; if there is none, aniControl stays null
    /// until Init or InitAniControl adds one. Also caches the transform in trans.
    /// </summary>
    void Awake()
    {
        if (aniControl == null)
        {
            aniControl = gameObject.GetComponent<AnimatorControl>();
        }
        trans = transform;
    }
    /// <summary>
    /// Asks the UI layer for this role's weapon position, shows all weapons only when it is above
    /// 0, and passes it to the animator as a float. Without a UI instance, weapons and animator
    /// stay unchanged.
    /// </summary>
    public void CheckWeapon() {
        if (LTUIInterface.instance == null)
            return;
        weaponPos = LTUIInterface.instance.GetWeaponPos(roleIndex);
        for (int i = 0; i < weapon.Length; i++) {
            weapon[i].SetActive((weaponPos > 0));
        }

        aniControl.animator.SetFloat("weaponPos", weaponPos);
    }

    /// <summary>
    /// Shows every weapon regardless of the stored weapon position.
    /// </summary>
    public void ShowWeapon()
    {
        for (int i = 0; i < weapon.Length; i++)
        {
            weapon[i].SetActive(true);
        }
    }

    /// <summary>
    /// Shows the wings object only when WingsManager reports the current wings as obtained.
    /// </summary>
    public void CheckWings()
    {
        is_ShowWings = WingsManager.instance.IsGetCurrentWings();
        objPlayerWings.SetActive(is_ShowWings);
    }
   
    bool is_ShowWings = false;
    /// <summary>
    /// Adds and initializes an AnimatorControl when Awake found none, links this model and its
    /// animator into the character controller, then refreshes weapons and wings. A controller must
    /// be passed, because it is dereferenced right away.
    /// </summary>
    public void Init(CharacterControl _charactorCtrl = null, bool isNpc = false)
    {
        charactorCtrl = _charactorCtrl;

        if (aniControl == null)
        {
            aniControl = gameObject.AddComponent<AnimatorControl>();
            aniControl.Init();
        }
        charactorCtrl.playerAnimCtrl = aniControl;
        charactorCtrl.playerModelCtrl = this;

        // NPCs get a random level from 1 to 5, because the int form of Random.Range excludes 6.
        // The player's level comes from the UI layer when one exists.
        int level = 1;
        if (isNpc)
        {
            level = Random.Range(1, 6);
        }
        else
        {
            if (LTUIInterface.instance != null)
                level = LTUIInterface.instance.GetRoleLevel(GameDataManager.getVali(G_DataType.CurrentRole));
        }

        CheckWeapon();
        CheckWings();
	}

	//Idle
	public void playIdleAni(int aniId) {
		aniControl.playIdle(aniId);
	}

	public void PlayRoleFailAnim(){
		// Random.Range(1, 3) on ints picks 1 or 2.
		aniControl.playMissionFailed (Random.Range(1,3));
	}

    public void playSelectRoleAni(int roleId)
    {
        
        aniControl.playSelectRoleAni(roleId);
    }

    bool isDriver = false;

	public void playHolderAni(bool open) {

	}

    /// <summary>
    /// 出发开始自动跟宠物飞行
    /// </summary>
    public void startFlyByPet()
    {
        aniControl.playSkillAni(4);
    }

	/// <summary>
	/// isDriver is set for ground and airship rides alike; the animator calls are skipped when
	/// aniControl is missing.
	/// </summary>
	public void startDriver()
	{
		isDriver = true;

		if (aniControl != null)
			aniControl.playRide();
	}

	public void endDriver()
	{
		isDriver = false;

		if (aniControl != null)
			aniControl.stopPlayRide();
	}

	public void startDriveAirShip()
	{
		isDriver = true;

		if (aniControl != null)
			aniControl.playRideAirShip();
	}

	public void endDriveAirShip()
	{
		isDriver = false;

		if (aniControl != null)
			aniControl.stopPlayRideAirShip();
	}
    /// <summary>
    /// A new delegate over the same method and instance equals the one added in Start under C#
    /// delegate equality.
    /// </summary>
    void OnDestroy()
    {
        GameEventDispatcher.removeListener("Player_Animator_Evt", new OnGameEvent(onAnimatorEvent));
        GameEventDispatcher.removeListener("CHARACTER_ACC_EVT", new OnGameEvent(onAccEvent));
        GameEventDispatcher.removeListener("CHARACTER_HIT_ACC_EVT", new OnGameEvent(OnAccHitEvent));
        GameEventDispatcher.removeListener("CharacterHitPetBossEvent", new OnGameEvent(OnHitPetBoss));
    }
	/// <summary>
	/// Subscribes the four handlers; each handler checks the event's character before acting.
	/// </summary>
	void Start () {
		GameEventDispatcher.addListener("Player_Animator_Evt", new OnGameEvent(onAnimatorEvent));
        GameEventDispatcher.addListener("CHARACTER_ACC_EVT", new OnGameEvent(onAccEvent));
        GameEventDispatcher.addListener("CHARACTER_HIT_ACC_EVT", new OnGameEvent(OnAccHitEvent));
        GameEventDispatcher.addListener("CharacterHitPetBossEvent", new OnGameEvent(OnHitPetBoss));
	}

    /// <summary>
    /// Acts only for this model's character, and only when the event requests acceleration. It
    /// plays the hit-acceleration animation and passes accTime and maxSpeed to the player's running
    /// component.
    /// </summary>
    public void OnAccHitEvent(object obj, GameEvent evt)
    {
        if (((evt as CharacterAccHitEvent).characterCtrl != charactorCtrl))
            return;
        CharacterAccHitEvent aevt = (CharacterAccHitEvent)evt;
        if (aevt.isAcc)
        {
            aniControl.PlayAccHit(aevt.accTime);
            PlayerControl.Instance.running.StartHitAcc(aevt.accTime, aevt.maxSpeed);
        }
    }

    /// <summary>
    /// Spawns HitPetBossPar under the HitPetBossTran anchor at local position zero, so the effect
    /// follows the anchor.
    /// </summary>
    public void OnHitPetBoss(object obj, GameEvent evt)
    {
        if (((evt as CharacterHitPetBossEvent).characterCtrl != charactorCtrl))
            return;
        GameObject obj1 = Object.Instantiate<GameObject>(HitPetBossPar);
        obj1.transform.parent = HitPetBossTran;
        obj1.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Plays the acceleration animation for this model's character when isAcc is set; otherwise it
    /// does nothing.
    /// </summary>
    public void onAccEvent(object obj, GameEvent evt) {
        if (((evt as CharacterAccEvent).characterCtrl != charactorCtrl))
            return;
        if ((evt as CharacterAccEvent).isAcc) {
            aniControl.playAcc();
        }
    }

    /// <summary>
    /// A null sender with Role_Idle or Need_Pet is handled and returns at once. Every other type,
    /// with or without a sender, goes through the switch.
    /// </summary>
    public void onAnimatorEvent(object obj , GameEvent evt) {
        if (obj == null)
        {
            if ((evt as AnimatorEvent).eventType == AnimatorEventType.Role_Idle)
            {
                aniControl.playIdle((evt as AnimatorEvent).param);
                return;
            }
            else if ((evt as AnimatorEvent).eventType == AnimatorEventType.Need_Pet)
            {
                aniControl.playNeedPet();
                return;
            }
        }

        AnimatorEvent animatorEvent = evt as AnimatorEvent;
        if (animatorEvent == null)
        {
            return;
        }

        if (aniControl == null)
        {
            return;
        }
        switch (animatorEvent.eventType)
        {
            case AnimatorEventType.HighJump:
                aniControl.playHighJump();
                break;
            case AnimatorEventType.Fall_To_Ground:
                aniControl.playFallToGround();
                break;
            // If the player character is riding, the ride ends before the rise animation plays.
            case AnimatorEventType.Rise_To_Air:   //擎天跳                  			
                if (PlayerControl.Instance.character.isRide) {
                    SkillControl.instance.EndRideDriver();
                }
                aniControl.playRiseToAir();
                break;
            case AnimatorEventType.Jump:
                aniControl.playJump();
                break;
            case AnimatorEventType.Roll:
                aniControl.playRoll();
                break;
            case AnimatorEventType.Turn_Left:
                {
                    // Turn param 1 is ignored while the character flies; any other param always
                    // turns.
                    if (animatorEvent.param == 1)
                    {
                        if (charactorCtrl.character.isFly)
                            break;
                    }
                    aniControl.playTurnLeft(animatorEvent.param);
                    break;
                }
            case AnimatorEventType.Turn_Right:
                {
                    if (animatorEvent.param == 1)
                    {
                        if (charactorCtrl.character.isFly)
                            break;
                    }
                    aniControl.playTurnRight(animatorEvent.param);
                    break;
                }
            case AnimatorEventType.Hurt:
                // A hit while riding ends the ride before the hurt animation plays.
                if (charactorCtrl != null)
                    if (charactorCtrl.character.isRide)
                        charactorCtrl.character.skillCtrl.EndRideDriver(); //坐骑受击结束骑乘
                aniControl.playHurt();
                break;
            case AnimatorEventType.Dead:
                aniControl.playDead(animatorEvent.param);
                break;
            case AnimatorEventType.Resurrection:
                aniControl.playResurrection(animatorEvent.param);
                break;
            case AnimatorEventType.Use_Skill:
                {
                    // Params 9 and 4 are dropped; any other value plays that skill animation.
                    if (animatorEvent.param != 9 && animatorEvent.param != 4) //精英怪将技能也发送出来了
                    {
                        aniControl.playSkillAni(animatorEvent.param);
                    }
                }
                break;
            case AnimatorEventType.Mission_Success:
                aniControl.playMissionSuccess(animatorEvent.param);
                break;
            case AnimatorEventType.Mission_Failed:
                aniControl.playMissionFailed(animatorEvent.param);
                break;
            case AnimatorEventType.HitEnemy:
                aniControl.playHitEnemy();
                break;
            case AnimatorEventType.RollLoop:
                // Param 1 starts the roll loop; any other value stops it.
                if (animatorEvent.param == 1)
                    aniControl.PlayRollLoop();
                else
                    aniControl.StopRollLoop();
                break;
            // These two event types are accepted and ignored.
            case AnimatorEventType.伸出支架:
                break;
            case AnimatorEventType.收起支架:
                break;
            case AnimatorEventType.Up轴转向:
                // secondParam becomes the turn speed in degrees per second, and param is the total
                // angle for DoUpAxisRot.
                rotSpeed = animatorEvent.secondParam;
                StartCoroutine("DoUpAxisRot", (float)animatorEvent.param);
                break;
            case AnimatorEventType.从跑到待机:                 //只有跳水到水面时且如果玩家在跑则过度待机
                aniControl.PlayRunToIdle();
                break;		
            case AnimatorEventType.上坦克:
                aniControl.PlayUpTank();
                break;
            case AnimatorEventType.人物反向: 
                DoPlayerReverse();
                break;
            case AnimatorEventType.飞行漂浮待机: //副本CG起飞前漂浮播放漂浮待机
                aniControl.PlayFlyIdle();
                break;
        }
    }

    /// <summary>
    /// Once DoPlayerReverse sets the flag, each frame eases the local rotation toward identity,
    /// since the inverse of identity is identity. At 60 fps, t is about 0.05, which closes about 5%
    /// of the remaining angle per frame. The flag is not cleared in this class.
    /// </summary>
    void Update()
    {
        if(doPlayerReverse)
        {
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Inverse(Quaternion.identity), Time.deltaTime * 3); 
        }
    }

    bool doPlayerReverse = false;
    void DoPlayerReverse()
    {
        doPlayerReverse = true;
    }

    int skillparticleStep = 0;
    float rotSpeed;
    /// <summary>
    /// Cached in Awake. CreateSkill and CreateParticle read it through
    /// PlayerControl.Instance.playerModelCtrl.
    /// </summary>
    public Transform trans;
    /// <summary>
    /// Last value from the UI layer; above 0 means the weapons are shown.
    /// </summary>
    private int weaponPos = 0;


    /// <summary>
    /// Turns the player model, and its shadow container if present, about the model's up axis in
    /// world space, applying only each frame's change in the MoveTowards value. Example: angle 90
    /// with rotSpeed 180 at 60 fps turns 3 degrees per frame and stops on reaching 90 after about
    /// 30 frames. Negative angles turn the other way, and rotSpeed must be positive for the loop to
    /// finish.
    /// </summary>
    IEnumerator DoUpAxisRot(float angle)
    {
        float realAngle = 0;
        float lastAngle = 0;
        while (Mathf.Abs(angle - realAngle) > 0.1f)
        {
            realAngle = Mathf.MoveTowards(realAngle, angle, Time.deltaTime * rotSpeed);
            PlayerControl.Instance.playerModelCtrl.transform.Rotate(PlayerControl.Instance.playerModelCtrl.transform.up, realAngle - lastAngle, Space.World);
            if (PlayerControl.Instance.ShadowContainer != null)
                PlayerControl.Instance.ShadowContainer.transform.Rotate(PlayerControl.Instance.playerModelCtrl.transform.up, realAngle - lastAngle, Space.World);
            lastAngle = realAngle;
            yield return 1;
        }
        yield return null;
    }

    /// <summary>
    /// Armed by PlayEquipSkillAni and cleared by UpdateEquipSkillParicle.
    /// </summary>
    bool equipSkillParticleEnable;

    public void OnCGJump()
    {
        if (MusicManager.instance != null)
        {
        }
    }
    public void OnCGEnd()
    {
        if (MusicManager.instance != null)
        {
        }
    }

    public void ShowMechPreView(int level){
    }

    public void PlayOpenAni(int id) {
        aniControl.PlayOpenAni(id);
    }

    public void PlayFireAni() {
        aniControl.PlayFireAni();
    }

	/// <summary>
	/// For each non-null emitter, hides its ray line, its fire particles and its launch port
	/// object.
	/// </summary>
	public void HideFireRayLine () {
		for (int i = 0; i < BulletEmitters.Length; i++) {
			if (BulletEmitters[i] != null) {
				if (BulletEmitters[i].firerayLine != null) {
					BulletEmitters[i].firerayLine.gameObject.SetActive(false);
				}
                BulletEmitters[i].HideAllFireParticles();
                BulletEmitters[i].launchportTrans.gameObject.SetActive(false);
            }
		}
	}

	/// <summary>
	/// Saves each emitter's current type in pretype before replacing it, so ResetShootType can
	/// restore one step back. A second call before a reset overwrites the first saved type.
	/// </summary>
	public void ChangeShootType (BulletEmitterType shootType) {
		for (int i = 0; i < BulletEmitters.Length; i++) {
			if (BulletEmitters[i] != null) {
				BulletEmitters[i].pretype = BulletEmitters[i].type;
				BulletEmitters[i].type = shootType;
				if (shootType == BulletEmitterType.水平旋转弹幕) {
					if (BulletEmitters[i].firerayLine != null)
						BulletEmitters[i].firerayLine.gameObject.SetActive(false);
				}
			}
		}
        // The horizontal rotating type hides the crosshair and the air wall, and the
        // free-direction type shows both. Any other type changes only the emitters.
        switch (shootType) {
            case BulletEmitterType.水平旋转弹幕:
                    if (LTUIInterface.instance != null)
                        LTUIInterface.instance.SetIsShowCross(false);
					if (PlayerControl.Instance.AirWall != null)
					if (PlayerControl.Instance.AirWall != null)
						PlayerControl.Instance.AirWall.gameObject.SetActive(false);
				
                break;
            case BulletEmitterType.自由方向弹幕:
                    if (LTUIInterface.instance != null)
                        LTUIInterface.instance.SetIsShowCross(true);
					if (PlayerControl.Instance.AirWall != null)
					if (PlayerControl.Instance.AirWall != null)
						PlayerControl.Instance.AirWall.gameObject.SetActive(true);
				
                break;
        }
	}

	/// <summary>
	/// Forwards the temporary bullet settings to each non-null emitter.
	/// </summary>
	public void UseTempBullet (BulletLevelPropertyConfig rbpcfg, GameObject bulletPrefab, bool useTempBullet) {
		for (int i = 0; i < BulletEmitters.Length; i++) {
			if (BulletEmitters[i] != null) {
				BulletEmitters[i].UseTempBullet(rbpcfg, bulletPrefab, useTempBullet);
			}
		}
	}

	/// <summary>
	/// Restores each emitter's saved type. The crosshair and air wall are shown again for an active
	/// emitter whose restored type is free-direction; for other types they are left as they are.
	/// </summary>
	public void ResetShootType() {
		for (int i = 0; i < BulletEmitters.Length; i++) {
			if (BulletEmitters[i] != null) {
				BulletEmitters[i].type = BulletEmitters[i].pretype;

				if (BulletEmitters[i].gameObject.activeSelf && BulletEmitters[i].type == BulletEmitterType.自由方向弹幕) {
					if (LTUIInterface.instance != null)
						LTUIInterface.instance.SetIsShowCross(true);
					if (PlayerControl.Instance.AirWall != null)
					if (PlayerControl.Instance.AirWall != null)
						PlayerControl.Instance.AirWall.gameObject.SetActive(true);
				}
			}
		}
	}



	public void StopFireAni()
    {
        aniControl.StopFireAni();
    }

	/// <summary>
	/// Needs at least two emitters: index 0 is turned off and index 1 on while the tank object
	/// shows, and HideTank reverses this. Idle 0 plays first.
	/// </summary>
	public void ShowTank()
	{
         driveOnTank = true;
         aniControl.playIdle(0);
        BulletEmitters[0].gameObject.SetActive(false);
        BulletEmitters[1].gameObject.SetActive(true);
        TankObj.SetActive(true);
	}

	public void HideTank()
	{
        driveOnTank = false;
        BulletEmitters[0].gameObject.SetActive(true);
        BulletEmitters[1].gameObject.SetActive(false);
        TankObj.SetActive(false);
	}

	/// <summary>
	/// Calls ResetFireWave on every emitter slot.
	/// </summary>
	public void ResetFireWave()
	{
        for (int i = 0; i < BulletEmitters.Length; i++)
        {
            BulletEmitters[i].ResetFireWave();
        }
	}

	public void PlayRunAni()
	{
		aniControl.PlayRunAni();
	}

    /// <summary>
    /// 暂时不开在射击
    /// </summary>
    /// <param name="enable"></param>
    public void EnableBulletEmitter(bool enable) {
        for (int i = 0; i < BulletEmitters.Length; i++) {
            if (BulletEmitters[i] != null) {
                BulletEmitters[i].enabled = enable;
                if (BulletEmitters[i].firerayLine != null) {
                    BulletEmitters[i].firerayLine.gameObject.SetActive(false);
                }
                if (!enable) {
                    BulletEmitters[i].HideAllFireParticles();
                    foreach (Transform tran in BulletEmitters[i].emitterConfigs[0].firePoint) {
                        tran.SendMessage("ForceClearBullet", null, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same clearing as disabling in EnableBulletEmitter, but the emitters keep their enabled
    /// state.
    /// </summary>
    public void HideFire() {
        for (int i = 0; i < BulletEmitters.Length; i++) {
            if (BulletEmitters[i] != null) {
                if (BulletEmitters[i].firerayLine != null) {
                    BulletEmitters[i].firerayLine.gameObject.SetActive(false);
                }
                BulletEmitters[i].HideAllFireParticles();

                foreach (Transform tran in BulletEmitters[i].emitterConfigs[0].firePoint) {
                    tran.SendMessage("ForceClearBullet", null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Applies a uniform scale: 1.5 gives (1.5, 1.5, 1.5). GetOriHeroScale reads back only x, which
    /// matches while the scale stays uniform.
    /// </summary>
    public void ChangeModelScale(float scale) {
        gameObject.transform.localScale = scale * Vector3.one;
    }

    public float GetOriHeroScale() {
        return gameObject.transform.localScale.x;
    }

    /// <summary>
    /// True while the current layer-0 state is tagged ShootRun or Run.
    /// </summary>
    public bool IsPlayRunAni() {
        return aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("ShootRun") || aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("Run");
    }

    /// <summary>
    /// Screen-clearing sequence used when there is no equip prefab. It marks every hittable
    /// obstacle and living monster whose position projects onto the screen, fires a laser at each,
    /// hits the obstacles and kills the monsters. After 3 s it finishes the skill the same way
    /// LateUpdate would, then also unpauses the clock.
    /// </summary>
    IEnumerator ScanEnemy()
    {
        List<Transform> moveBiaojiPlanners = new List<Transform>();
        // The search covers a sphere around the player whose radius is the main camera's far clip
        // distance, limited to the Obstacle layer. An obstacle with several colliders is added
        // once per collider.
        Collider[] cols = Physics.OverlapSphere(PlayerControl.Instance.trans.position, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Obstacle"));
        List<ObstacleComponent> OriginalObstacleList = new List<ObstacleComponent>();
        List<ObstacleComponent> ObstacleList = new List<ObstacleComponent>();

        for (int i = 0; i < cols.Length; i++)
        {
            var obs = cols[i].gameObject.GetComponentInParent<ObstacleComponent>();
            if (obs != null)
                OriginalObstacleList.Add(obs);
        }
        for (int i = 0; i < OriginalObstacleList.Count; i++)
        {
            if (OriginalObstacleList[i].CanBeHitFly())
            {
                // The point must lie strictly inside the screen rectangle: on a 1920×1080 screen,
                // x in (0, 1920) and y in (0, 1080).
                var screenPos = mainCamera.WorldToScreenPoint(OriginalObstacleList[i].obstacleTrans.position);
                if (screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height)
                {
                    // Targets aim at modelCenter when it exists, otherwise at the obstacle's own
                    // transform; monsters likewise prefer monsterCenterTrans.
                    if (OriginalObstacleList[i].modelCenter != null)
                    {
                        moveBiaojiPlanners.Add(OriginalObstacleList[i].modelCenter);
                    }
                    else
                        moveBiaojiPlanners.Add(OriginalObstacleList[i].obstacleTrans); 
                    ObstacleList.Add(OriginalObstacleList[i]);
                }
            }
        }

        List<MonsterControl> monsters = new List<MonsterControl>();
        for (int i = 0; i < MonsterManager.Instance.monsters.Count; i++)
        {
            if (MonsterManager.Instance.monsters[i].curHealth > 0)
            {
                var screenPos = mainCamera.WorldToScreenPoint(MonsterManager.Instance.monsters[i].monsterTrans.position);
                if (screenPos.x > 0 && screenPos.x < Screen.width && screenPos.y > 0 && screenPos.y < Screen.height)
                {
                    monsters.Add(MonsterManager.Instance.monsters[i]);
                    if (MonsterManager.Instance.monsters[i].monsterCenterTrans != null)
                    {
                        moveBiaojiPlanners.Add(MonsterManager.Instance.monsters[i].monsterCenterTrans);
                    }
                    else
                    {
                        moveBiaojiPlanners.Add(MonsterManager.Instance.monsters[i].monsterTrans);
                    }
                }
            }
        }
        
        if (moveBiaojiPlanners.Count > 0)
        {
            // Markers are spread over 2 s in total: 4 targets give 0.5 s between markers, and each
            // marker is destroyed 2 s after it appears.
            float time = 2.0f / moveBiaojiPlanners.Count;
            for (int i = 0; i < moveBiaojiPlanners.Count; i++)
            {
                GameObject biaoji = (GameObject)Instantiate(biaojiPrefab);
                biaoji.transform.position = moveBiaojiPlanners[i].position;
                Destroy(biaoji, 2.0f);
                yield return new WaitForSeconds(time);
            }
            // 依次发射激光

            for (int i = 0; i < moveBiaojiPlanners.Count; i++)
            {
                GameObject laser = (GameObject)Instantiate(laserPrefab);
                laser.transform.position = PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position;
                var vec = moveBiaojiPlanners[i].position;
                // The target is projected to the screen, its depth is replaced by the launch
                // port's depth plus 10, and the result is mapped back. The laser therefore points
                // along the target's screen position to a point 10 units deeper than the port, and
                // its length is the distance to that point.
                vec = mainCamera.WorldToScreenPoint(vec);
                vec.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
                vec = mainCamera.ScreenToWorldPoint(vec);
                laser.transform.LookAt(vec);
                laser.GetComponent<LaserControl>().init(Vector3.Distance(vec, laser.transform.position));
                yield return new WaitForSeconds(1.0f / moveBiaojiPlanners.Count);
            }

            // 消灭障碍
            if (ObstacleList != null)
            {
                for (var i = 0; i < ObstacleList.Count; i++)
                {
                    if (hitObstacleEffect != null)
                    {
                        var particle = (GameObject)Instantiate(hitObstacleEffect);
                        if (ObstacleList[i].modelCenter != null)
                            particle.transform.position = ObstacleList[i].modelCenter.position;
                        else
                            particle.transform.position = ObstacleList[i].obstacleTrans.position;
                        Destroy(particle, 1.0f);
                    }
                    // Obstacles are hit only after every laser has fired, in the order they were
                    // found.
                    ObstacleList[i].OnHitBySkill();
                }
            }

            // 消灭敌人
            if (monsters != null)
            {
                for (var i = 0; i < monsters.Count; i++)
                    monsters[i].OnSkillKilled();
            }
        }
        else//没有敌人则发射激光约定
        {
            yield return new WaitForSeconds(2.0f);
            // With no targets, after 2 s, five lasers go to random screen points 0.05 s apart,
            // with x in 20–80% of the width and y in 30–100% of the height.
            for (int i = 0; i < 5; i++)
            {
                GameObject laser = (GameObject)Instantiate(laserPrefab);
                laser.transform.position = PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position;
                // The random point starts 100 units from the camera, then gets the same
                // port-depth-plus-10 treatment as a real target.
                var vec = mainCamera.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width * 0.2f, Screen.width * 0.8f), Random.Range(Screen.height * 0.3f, Screen.height), 100));
                vec = mainCamera.WorldToScreenPoint(vec);
                vec.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
                vec = mainCamera.ScreenToWorldPoint(vec);
                laser.transform.LookAt(vec);
                laser.GetComponent<LaserControl>().init(Vector3.Distance(vec, laser.transform.position));
                yield return new WaitForSeconds(0.05f);
            }
        }
        // The skill is finished 3 s after the last kill or laser.
        yield return new WaitForSeconds(3.0f);

        isPlayNewSkilling = false;

        Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
            aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
        aniControl.animator.gameObject.transform.localPosition = localpos;
        aniControl.animator.SetInteger("RoleId", 0);
        aniControl.animator.SetTrigger("EquipSkillOverTrigger");
        // One frame after the over trigger is set, it is reset, so an unconsumed trigger cannot
        // fire a later transition.
        yield return 1;
        aniControl.animator.ResetTrigger("EquipSkillOverTrigger");
        if (OnSkillAniEnd != null)
            OnSkillAniEnd();
        CheckWeapon();
        // Reverses the clock pause and the pause lock set by PlayPlayerNewSkillAni.
        Singleton<Timekeeper>.instance.Clock("Root").paused = false;
        Master.canPause = true;
        yield return null;
    }

    /// <summary>
    /// Variant of ScanEnemy that accepts targets up to 20 pixels beyond the screen edges. It fires
    /// a single laser, which LaserControl.init drives through the whole target list, and waits for
    /// the time init returns. It waits 3 s only when there were no targets and does not reset the
    /// over trigger.
    /// </summary>
    IEnumerator ScanEnemy1()//玩家固定位置扫视故之
    {
        List<Transform> moveBiaojiPlanners = new List<Transform>();
        Collider[] cols = Physics.OverlapSphere(PlayerControl.Instance.trans.position, Camera.main.farClipPlane, 1 << LayerMask.NameToLayer("Obstacle"));
        List<ObstacleComponent> OriginalObstacleList = new List<ObstacleComponent>();
        List<ObstacleComponent> ObstacleList = new List<ObstacleComponent>();

        for (int i = 0; i < cols.Length; i++)
        {
            var obs = cols[i].gameObject.GetComponentInParent<ObstacleComponent>();
            if (obs != null)
                OriginalObstacleList.Add(obs);
        }
        for (int i = 0; i < OriginalObstacleList.Count; i++)
        {
            if (OriginalObstacleList[i].CanBeHitFly())
            {
                var screenPos = mainCamera.WorldToScreenPoint(OriginalObstacleList[i].obstacleTrans.position);
                // Example on 1920×1080: x in (-20, 1940) and y in (-20, 1100).
                if (screenPos.x > -20 && screenPos.x < Screen.width + 20 && screenPos.y > -20 && screenPos.y < Screen.height + 20)
                {
                    if (OriginalObstacleList[i].modelCenter != null)
                    {
                        moveBiaojiPlanners.Add(OriginalObstacleList[i].modelCenter);
                    }
                    else
                        moveBiaojiPlanners.Add(OriginalObstacleList[i].obstacleTrans);
                    ObstacleList.Add(OriginalObstacleList[i]);
                }
            }
        }
        
        List<MonsterControl> monsters = new List<MonsterControl>();
        for (int i = 0; i < MonsterManager.Instance.monsters.Count; i++)
        {
            if (MonsterManager.Instance.monsters[i].curHealth > 0)
            {
                var screenPos = mainCamera.WorldToScreenPoint(MonsterManager.Instance.monsters[i].monsterTrans.position);
                if (screenPos.x > -20 && screenPos.x < Screen.width + 20 && screenPos.y > -20 && screenPos.y < Screen.height + 20)
                {
                    monsters.Add(MonsterManager.Instance.monsters[i]);
                    if (MonsterManager.Instance.monsters[i].monsterCenterTrans != null)
                    {
                        moveBiaojiPlanners.Add(MonsterManager.Instance.monsters[i].monsterCenterTrans);
                    }
                    else
                    {
                        moveBiaojiPlanners.Add(MonsterManager.Instance.monsters[i].monsterTrans);
                    }
                }
            }
        }
        
        if (moveBiaojiPlanners.Count > 0)
        {
            float time = 2.0f / moveBiaojiPlanners.Count;
            for (int i = 0; i < moveBiaojiPlanners.Count; i++)
            {
                GameObject biaoji = (GameObject)Instantiate(biaojiPrefab);
                biaoji.transform.position = moveBiaojiPlanners[i].position;
                Destroy(biaoji, 2.0f);
                yield return new WaitForSeconds(time);
            }
            // 依次发射激光

            GameObject laser = (GameObject)Instantiate(laserPrefab);
            laser.transform.position = PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position;
            float waitTime = laser.GetComponent<LaserControl>().init(moveBiaojiPlanners);
            yield return new WaitForSeconds(waitTime);

            // 消灭障碍
            if (ObstacleList != null)
            {
                for (var i = 0; i < ObstacleList.Count; i++)
                {
                    if (hitObstacleEffect != null)
                    {
                        var particle = (GameObject)Instantiate(hitObstacleEffect);
                        if (ObstacleList[i].modelCenter != null)
                            particle.transform.position = ObstacleList[i].modelCenter.position;
                        else
                            particle.transform.position = ObstacleList[i].obstacleTrans.position;
                        Destroy(particle, 1.0f);
                    }
                    ObstacleList[i].OnHitBySkill();
                }
            }

            // 消灭敌人
            if (monsters != null)
            {
                for (var i = 0; i < monsters.Count; i++)
                    monsters[i].OnSkillKilled();
            }
        }
        else//没有敌人则发射激光约定
        {
            yield return new WaitForSeconds(2.0f);
            for (int i = 0; i < 5; i++)
            {
                GameObject laser = (GameObject)Instantiate(laserPrefab);
                laser.transform.position = PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position;
                var vec = mainCamera.ScreenToWorldPoint(new Vector3(Random.Range(Screen.width * 0.2f, Screen.width * 0.8f), Random.Range(Screen.height * 0.3f, Screen.height), 100));
                vec = mainCamera.WorldToScreenPoint(vec);
                vec.z = mainCamera.WorldToScreenPoint(PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].launchportTrans.position).z + 10;
                vec = mainCamera.ScreenToWorldPoint(vec);
                laser.transform.LookAt(vec);
                laser.GetComponent<LaserControl>().init(Vector3.Distance(vec, laser.transform.position));
                yield return new WaitForSeconds(0.05f);
            }
            yield return new WaitForSeconds(3.0f);
        }

        isPlayNewSkilling = false;

        Vector3 localpos = new Vector3(aniControl.animator.gameObject.transform.localPosition.x,
            aniControl.animator.gameObject.transform.localPosition.y, aniControl.animator.gameObject.transform.localPosition.z + fixZ);
        aniControl.animator.gameObject.transform.localPosition = localpos;
        aniControl.animator.SetInteger("RoleId", 0);
        aniControl.animator.SetTrigger("EquipSkillOverTrigger");
        if (OnSkillAniEnd != null)
            OnSkillAniEnd();
        CheckWeapon();
        Singleton<Timekeeper>.instance.Clock("Root").paused = false;
        Master.canPause = true;
        yield return null;
    }

    /// <summary>
    /// Started by name, so StopCoroutine("PlayShowAni") can cancel it.
    /// </summary>
    public void PlayShow()
    {
        StartCoroutine("PlayShowAni");
    }

    /// <summary>
    /// Uses the roleIndex field + 1, not the current role from GameDataManager.
    /// </summary>
    IEnumerator PlayShowAni()
    {
        aniControl.animator.SetTrigger("PlayShowTrigger");
        aniControl.animator.SetInteger("RoleId", roleIndex+1);
        yield return 1;
    }

    /// <summary>
    /// Performs the same AnimatorControl creation as Init, without linking a character.
    /// </summary>
    public void InitAniControl()
    {
        if (aniControl == null)
        {
            aniControl = gameObject.AddComponent<AnimatorControl>();
            aniControl.Init();
        }
    }

    /// <summary>
    /// Clears any pending show trigger so it cannot fire after the skill trigger, then hides the
    /// weapons and arms UpdateEquipSkillParicle.
    /// </summary>
    public void PlayEquipSkillAni()
    {
        aniControl.animator.ResetTrigger("PlayShowTrigger");
        aniControl.animator.SetTrigger("PlayShowSkillTrigger");
        UnloadWeapon();
        
        equipSkillParticleEnable = true;
    }

    /// <summary>
    /// Must be called by its owner. It clears the flag once the Skill-tagged state reaches EndTime
    /// as normalized time, and does nothing below that or in another state.
    /// </summary>
    public void UpdateEquipSkillParicle()
    {
        if (!equipSkillParticleEnable)
            return;
        if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsTag("Skill"))
        {
            if (aniControl.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < EndTime)
            {
              
            }
            else
            {
                equipSkillParticleEnable = false;
            }
        } 
    }

    /// <summary>
    /// Sets the fly-wait trigger and starts the offset coroutine by name, so StopCoroutine with the
    /// same name can cancel the wait.
    /// </summary>
    public void PlayFlyWait(float offset)
    {
        aniControl.animator.SetTrigger("PlayFlyWaitTrigger");
        StartCoroutine("DoFlyWaitOffset", offset);
    }

    /// <summary>
    /// Polls once per frame until the current state is FlyWait, then sets playback time to offset
    /// through the DirectorPlayer type of the experimental API. It keeps polling for as long as
    /// FlyWait is not reached.
    /// </summary>
    IEnumerator DoFlyWaitOffset(float offset)
    {
        while (true)
        {
            if (aniControl.animator.GetCurrentAnimatorStateInfo(0).IsName("FlyWait"))
            {
                var player = aniControl.animator as UnityEngine.Experimental.Director.DirectorPlayer;
                player.SetTime(offset);
                break;
            }
            yield return 1;
        }
        yield return null;
    }

    /// <summary>
    /// Sets the fly trigger; no flags or coroutines are involved.
    /// </summary>
    public void PlayFlyOut()
    {
        aniControl.animator.SetTrigger("PlayFlyTrigger");
    }
}
