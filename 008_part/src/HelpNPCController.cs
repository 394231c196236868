/*
 * Runs a timed helper unit as a state machine with opening, idle, move, attack and death states.
 * It picks a random Monster-layer enemy inside the central screen area, walks to it with a
 * NavMeshAgent, and attacks when it is in range. Damage is applied later, when DoAttack is called
 * through HelpNPCAnimReceiver. StartAutoAttack must be called first to choose the weapon or model
 * and enter the opening state. While the game is not Running the agent and animations are frozen;
 * otherwise a life timer runs, warns by flashing or a countdown, and then destroys the unit with
 * its die effect.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpNPCController : MonoBehaviour
{
	public float searchRange = 30f;
	public float AttackRange = 1.5f;
	public float AttackCDTime = 1f;
	/// <summary>
	/// Interval between enemy searches while idle without a target; waitTime accumulates toward it.
	/// </summary>
	private float WaitTime=0.5f;
	private float waitTime= 0;
	public float lifeTime =20f;
	private float lifeTimer =0f;
	public float damage = 10;
	/// <summary>
	/// The Update switch has no case for this starting state, so nothing acts until Init enters the
	/// opening state.
	/// </summary>
	private MechNpcStats stat = MechNpcStats.停止;
	/// <summary>
	/// Each Awake overwrites this, so it refers to the most recently awakened helper.
	/// </summary>
	public static HelpNPCController instance;
	public Transform self;
	public Transform attackTarget = null;
	private bool inited = false;
	public Animator anim;
	/// <summary>
	/// Attack cooldown: entering attack subtracts AttackCDTime and idle/move add deltaTime back; a
	/// new attack only starts once it is back at 0 or above, e.g. 1 s of running game after
	/// AttackCDTime 1.
	/// </summary>
	private float timer = 0f;
	[HideInInspector]
	public int roleIndex = 0;
	/// <summary>
	/// 0 or 1; selects the animation variant, idle id = this value and attack id = 1 + this value.
	/// </summary>
	private int useWeaponId = 0;
	private int enemyLayer;
	private UnityEngine.NavMeshAgent navMeshAgent;
	public HELPNPCType helpNpcType;
	public GameObject[] weaponParts;
	public GameObject hurtEffect, dieEffect;
	/// <summary>
	/// Agent speed captured in Awake; every move order restores it, because pausing sets the speed
	/// to 0.
	/// </summary>
	private float oriMoveSpeed;
	public Transform normalMechModel, advanceMechModel;
	public DISABLETYPE disabletype;
	public Animation leftTimeAnim;
    public SkinnedMeshRenderer[] renders;
    /// <summary>
    /// Remaining seconds of the blinking warning; 0 means not blinking.
    /// </summary>
    private float flashtime = 0;
    public bool PauseUpdate = false;
    private AudioSource audio;
    public AudioClip[] atkAudios;
    public GameObject attackEffect;

	private void Awake()
	{
		instance = this;
		stat = MechNpcStats.停止;
		self = transform;
		enemyLayer = 1 << LayerMask.NameToLayer("Monster");
		navMeshAgent = GetComponent<UnityEngine.NavMeshAgent>();
		if (navMeshAgent != null)
		{
			// The agent stays off until a move order; its stopping distance matches the attack
			// range.
			navMeshAgent.enabled = false;
			navMeshAgent.stoppingDistance = AttackRange;
			oriMoveSpeed = navMeshAgent.speed;
		}
		if (leftTimeAnim != null) leftTimeAnim.gameObject.SetActive(false);
        audio = GetComponent<AudioSource>();
        HideAttackEffect();
    }


	public void CheckWeapon()
	{
		switch (helpNpcType)
		{
			case HELPNPCType.助战果宝:
				// Weapon item id depends on roleIndex, e.g. roleIndex 2 checks item 852;
				// useWeaponId is only assigned inside the loops, so with no weaponParts it keeps
				// its previous value.
				if (ItemManager.instance.GetItem(850 + roleIndex).Count > 0)
				{
					for (int i = 0; i < weaponParts.Length; i++)
					{
						weaponParts[i].SetActive(true);
						useWeaponId = 1;
					}
				}
				else
				{
					for (int i = 0; i < weaponParts.Length; i++)
					{
						weaponParts[i].SetActive(false);
						useWeaponId = 0;
					}
	
				}
				break;
			case HELPNPCType.助战机甲:
				// Mech level 1 uses the normal model and higher levels the advanced one; other
				// levels leave both models and anim unchanged. The event receiver is added to the
				// chosen model only if it is missing.
				if (ItemManager.instance.GetItem(1100 + roleIndex).Level == 1)
				{
					normalMechModel.gameObject.SetActive(true);
					advanceMechModel.gameObject.SetActive(false);
					anim = normalMechModel.gameObject.GetComponent<Animator>();
					if (anim.GetComponent<PlayerAnimationEventReceiver>() == null)
					{
						anim.gameObject.AddComponent<PlayerAnimationEventReceiver>();
					}
				}
				else if (ItemManager.instance.GetItem(1100 + roleIndex).Level > 1)
				{
					normalMechModel.gameObject.SetActive(false);
					advanceMechModel.gameObject.SetActive(true);
					anim = advanceMechModel.gameObject.GetComponent<Animator>();
					if (anim.GetComponent<PlayerAnimationEventReceiver>() == null)
					{
						anim.gameObject.AddComponent<PlayerAnimationEventReceiver>();
					}
				}
				break;
		}
	}

	/// <summary>
	/// The context menu calls this with the default index 0.
	/// </summary>
	[ContextMenu("开始自动攻击")]
	public void StartAutoAttack(int index=0)
	{
		Init(index);
	}


	/// <summary>
	/// roleIndex must be set before CheckWeapon, since item ids depend on it, and CheckWeapon must
	/// run before the opening state so anim refers to the chosen model.
	/// </summary>
	private void Init(int index)
	{
		roleIndex = index;
		CheckWeapon();
		EnterState(MechNpcStats.开场);
		lifeTimer = 0;
	}

	private void Update()
	{
        // Skips the whole frame, including the life timer.
        if (PauseUpdate) return;
        if (Master.GameState != GameState.Running)
        {
            if (navMeshAgent.isActiveAndEnabled && navMeshAgent.speed > 0)
            {
                navMeshAgent.speed = 0;
            }
            if (anim.speed > 0.01f)
            {
                // A tiny non-zero speed is used for the freeze; the resume check below uses the
                // same 0.01 threshold, so both branches agree.
                anim.speed = 0.00001f;
            }
            if (leftTimeAnim != null && leftTimeAnim.isPlaying && leftTimeAnim[leftTimeAnim.clip.name].speed > 0)
            {
                leftTimeAnim[leftTimeAnim.clip.name].speed = 0;
            }

        }
        else
        {
            // Agent speed is not restored here; the next move order sets it back to oriMoveSpeed.
            if(anim.speed < 0.01f)
            {
                anim.speed = 1;
            }
            if (leftTimeAnim != null && leftTimeAnim.isPlaying && leftTimeAnim[leftTimeAnim.clip.name].speed == 0)
            {
                leftTimeAnim[leftTimeAnim.clip.name].speed = 1;
            }
            lifeTimer += Time.deltaTime;
            // Expiry ends the unit whatever state it is in.
            if (lifeTimer >= lifeTime)
            {
                if (dieEffect != null)
                {
                    var go = Instantiate(dieEffect);
                    go.transform.position = transform.position;
                }
                Destroy(gameObject);
            }
            else
            {
                switch (disabletype)
                {
                    case DISABLETYPE.闪烁:
                        // Blinking starts 4 s before expiry; the flashtime == 0 test keeps it from
                        // being restarted each frame.
                        if (lifeTime - lifeTimer <= 4f && flashtime == 0)
                        {
                            flashtime = 4f;
                        }
                        break;
                    case DISABLETYPE.倒计时:
                        // The countdown shows 5 s before expiry and is replayed whenever it is not
                        // playing.
                        if (lifeTime - lifeTimer <= 5f && leftTimeAnim != null && !leftTimeAnim.isPlaying)
                        {
                            leftTimeAnim.gameObject.SetActive(true);
                            leftTimeAnim.Play();
                        }
                        break;
                }
            
                switch (stat)
                {
                    case MechNpcStats.开场:
                        // Waits until the opening clip on layer 0 is 95% done.
                        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                        {
                            EnterState(MechNpcStats.待机);
                        }
                        break;

                    case MechNpcStats.待机:
                        if (attackTarget != null && attackTarget.gameObject.activeInHierarchy)
                        {
                            if (timer < 0)
                                timer += Time.deltaTime;
                            else
                            {
                                // Range is measured on the XZ plane only, so height differences
                                // are ignored; the 1-unit margin beyond AttackRange avoids waiting
                                // for the agent to stop exactly at its stopping distance.
                                if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(attackTarget.transform.position.x, attackTarget.transform.position.z)) < AttackRange + 1f)
                                {
                                    EnterState(MechNpcStats.攻击);
                                }
                                else
                                {
                                    EnterState(MechNpcStats.移动);
                                    navMeshAgent.enabled = true;
                                    navMeshAgent.speed = oriMoveSpeed;
                                    navMeshAgent.SetDestination(attackTarget.position);
                                }

                            }
                            
                        }
                        else
                        {
                            waitTime += Time.deltaTime;
                            if (waitTime > WaitTime)
                            {
                                // Only Monster-layer colliders within searchRange that pass
                                // InScreen are candidates, and one is picked at random.
                                Collider[] overlaps = Physics.OverlapSphere(transform.position, searchRange, enemyLayer);
                                Transform target = null;
                                float minDistance = 60;
                                List<Transform> listA = new List<Transform>();
                                for (int i = 0; i < overlaps.Length; ++i)
                                {
                                    if (InScreen(overlaps[i].transform.position))
                                    {
                                        listA.Add(overlaps[i].transform);
                                    }
                                }
                                if (listA.Count == 0)
                                {
                                    // Returning here skips the rest of Update, so the countdown is
                                    // oriented first; waitTime is not reset, so the search repeats
                                    // on every frame until an enemy is found.
                                    FixLeftTimeAnim();
                                    return;
                                }
                                int random = UnityEngine.Random.Range(0, listA.Count);
                                target = listA[random];
                                if (target != null)
                                {
                                    waitTime = 0;
                                    attackTarget = target;
                                    EnterState(MechNpcStats.移动);
                                    navMeshAgent.enabled = true;
                                    navMeshAgent.speed = oriMoveSpeed;
                                    navMeshAgent.SetDestination(attackTarget.position);
                                }
                            }
                        }
                        break;

                    case MechNpcStats.移动:
                        // The cooldown keeps ticking while moving, and the destination is re-sent
                        // each frame to follow a moving target.
                        if (timer < 0)
                        {
                            timer += Time.deltaTime;
                        }
                        if (attackTarget != null && attackTarget.gameObject.activeInHierarchy)
                        {
                            if (timer >= 0 && Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(attackTarget.transform.position.x, attackTarget.transform.position.z)) < AttackRange + 1f)
                            {
                                EnterState(MechNpcStats.攻击);
                            }
                            else
                            {
                                navMeshAgent.enabled = true;
                                navMeshAgent.speed = oriMoveSpeed;
                                navMeshAgent.SetDestination(attackTarget.position);
                            }
                       
                        }
                        else
                        {
                            // A lost or inactive target sends the unit back to idle with the agent
                            // off.
                            attackTarget = null;
                            EnterState(MechNpcStats.待机);
                            navMeshAgent.enabled = false;
                        }
                        break;

                    case MechNpcStats.攻击:
                        // Waits for the Attack-tagged state to be 95% done before deciding the
                        // next step.
                        if (anim.GetCurrentAnimatorStateInfo(0).IsTag("Attack") && anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                        {
                            if (attackTarget != null && attackTarget.gameObject.activeInHierarchy)
                            {
                                if (Vector2.Distance(new Vector2(transform.position.x, transform.position.z), new Vector2(attackTarget.transform.position.x, attackTarget.transform.position.z)) > AttackRange + 1f)
                                {
                                    EnterState(MechNpcStats.移动);
                                    navMeshAgent.enabled = true;
                                    navMeshAgent.speed = oriMoveSpeed;
                                    navMeshAgent.SetDestination(attackTarget.position);
                                }
                                else
                                {
                                    // Even when the target is still in range, the unit returns to
                                    // idle, so the next attack passes through the idle cooldown
                                    // check.
                                    EnterState(MechNpcStats.待机);
                                    navMeshAgent.enabled = false;
                                }
                            }
                            else
                            {
                                attackTarget = null;
                                EnterState(MechNpcStats.待机);
                                navMeshAgent.enabled = false;
                            }
                        }
                        break;

                    case MechNpcStats.死亡:
                        if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                        {
                            if (dieEffect != null)
                            {
                                var go = Instantiate(dieEffect);
                                go.transform.position = transform.position;
                            }
                            Destroy(gameObject);
                        }
                        break;
                }
                // Toggles the renderers while counting down, then forces them all visible when the
                // blink ends.
                if (flashtime > 0)
                {
                    flashtime -= Time.deltaTime;
                    if(renders != null)
                    {
                        UpdateRenders(showMod());
                    }
                    if (flashtime <= 0)
                    {
                        flashtime = 0;
                        if (renders != null)
                        {
                            UpdateRenders(true);
                        }
                    }
                }

                FixLeftTimeAnim();
            }
        }

	}


	private void FixLeftTimeAnim()
	{
		if (leftTimeAnim != null && leftTimeAnim.gameObject.activeInHierarchy)
		{
			// Copies the camera rotation and then turns the object 180° so its front faces the
			// camera.
			leftTimeAnim.transform.eulerAngles = Camera.main.transform.eulerAngles;
			leftTimeAnim.transform.Rotate(0, 180, 0);
		}
	}

    private float ss;
    private bool showMod()
    {
        // PingPong with length 0.2 repeats every 0.4 s, and values above 0.1 show the renderers,
        // so they are visible for 0.2 s and hidden for 0.2 s.
        ss= Mathf.PingPong(Time.time, 0.2f);
        return ss >0.1f ?  true : false;
    }

    private void UpdateRenders(bool show)
    {
        for(int i = 0; i < renders.Length; i++)
        {
            if(renders[i] != null)
                renders[i].enabled = show;
        }
    }

	private bool InScreen(Vector3 pos)
	{
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		// x must be between 15% and 85% of the width, but y only has the upper 85% limit.
		if (screenPos.x < Screen.width * 0.85f && screenPos.x > Screen.width * 0.15f && screenPos.y < Screen.height * 0.85f)
			return true;

		return false;
	}


    /// <summary>
    /// The state is recorded at the end; the attack branch may instead recurse into idle and return
    /// early.
    /// </summary>
    private void EnterState(MechNpcStats s)
    {
		switch (s)
		{
			case MechNpcStats.移动:
				playRunAni();
				break;
			case MechNpcStats.待机:
				playIdleAni();
				// Resets the search wait so a fresh target search waits a full WaitTime.
				waitTime = 0;
				break;
			case MechNpcStats.攻击:
				navMeshAgent.enabled = false;
				if (attackTarget != null && attackTarget.gameObject.activeInHierarchy)
				{
					// Turns to face the target on the horizontal plane only.
					transform.rotation = Quaternion.LookRotation(new Vector3(attackTarget.position.x - transform.position.x, 0, attackTarget.position.z - transform.position.z));
					// Subtracting rather than assigning keeps leftover time, e.g. timer 0.3
					// becomes -0.7 with AttackCDTime 1.
					timer -= AttackCDTime;
					playAttackAni();
				}
				else
				{
					attackTarget = null;
					EnterState(MechNpcStats.待机);
					navMeshAgent.enabled = false;
					return;
				}
				break;
            case MechNpcStats.死亡:
                playDieAni();
				break;
        }
        stat = s;
    }

    public void OnHurt(float damage)
	{
    }

	public void playIdleAni()
	{
		anim.SetInteger("Idle_Ani_Id", useWeaponId);
		anim.SetTrigger("IdleTrigger");
	}
	
	public void playAttackAni()
	{
		// Attack id is 1 without the weapon and 2 with it.
		anim.SetInteger("Atk_Ani_Id",1 + useWeaponId);
		anim.SetTrigger("AttackTrigger");
        if (attackEffect != null)
        {
            attackEffect.SetActive(true);
            // Invoke calls the method by name, so renaming HideAttackEffect breaks the delayed
            // hide.
            Invoke("HideAttackEffect", 1f);
        }
    }
	
	public void playRunAni()
	{
		anim.SetInteger("Run_Ani_Id", 1 );
		anim.SetTrigger("RunTrigger");
	}

    private void playDieAni()
	{
		anim.SetTrigger("DeadTrigger");
	}

	public void DoAttack()
	{
		// Re-checks the target, because it may have gone inactive between starting the attack and
		// this call.
		if (attackTarget != null && attackTarget.gameObject.activeInHierarchy)
        {
            if (audio != null && atkAudios != null && atkAudios.Length > 0)
            {
                int index = UnityEngine.Random.Range(0, atkAudios.Length);
                audio.PlayOneShot(atkAudios[index]);
            }

			// Sends OnHurt to the target and its parents; DontRequireReceiver avoids an error when
			// none handles it.
			attackTarget.SendMessageUpwards("OnHurt", damage,SendMessageOptions.DontRequireReceiver);
        }

	}

    private void HideAttackEffect()
    {
        if (attackEffect != null)
        {
            attackEffect.SetActive(false);
        }
    }


    public void playSucessAni()
	{
		anim.SetTrigger("WinTrigger");
	}

}
