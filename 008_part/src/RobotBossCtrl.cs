/*
 * Runs a tap-driven boss fight. Init copies the phase settings from BossCtrl and parses its action
 * strings into BossAction steps. Each running frame, UpdateAnimation times attacks while the
 * animator is in "idle": at half the cooldown it spawns child robots at childPoses, and at the
 * full cooldown in the Attack state it triggers a random attack. UpdateState moves the state
 * machine. MoveToPlayer slows time and then leads into WaitTap, where tapping thrown children
 * kills them. Recover lets taps hurt the boss until the next action starts. Die hands off to
 * bossCtrl after a delay. The public Attack and Throw methods launch the children.
 */
using UnityEngine;

public class RobotBossCtrl : MonoBehaviour {

	public int Health = 30;
	public float PlayerAttackTime = 3f;
    public float attackCD = 2;
	public bool isAttack = false;
	public bool isReady = false;

	public BossCtrl bossCtrl;

	public Animator animator;

	public enum RobotBossState
	{
		Show,
		MoveToPlayer,
		WaitTap, 
		Attack, 
		Recover,
		Die
	}

	public RobotBossState state;
	/// <summary>
	/// Seconds spent in the "idle" animation state since the last attack.
	/// </summary>
	private float attackTime;
	/// <summary>
	/// Attacks made in the current action. It is compared with curAction.attackNum in WaitTap and
	/// with phase2AttackNum when a child is thrown.
	/// </summary>
	private int attackNum;

	/// <summary>
	/// 第二阶段攻击总次数
	/// </summary>
	public int phase2AttackNum = 10;
	
	public int idleID;
	public int attackID;
	public int hurtID;
    
	/// <summary>
	/// Thrown children still alive: ThrowChildRobot adds one and a successful tap in UpdateInput
	/// removes one.
	/// </summary>
	public float enemyNum;
	private ChildRobotCtrl leftChildThrow;
    private ChildRobotCtrl rightChildThrow;
    private ChildRobotCtrl[] childThrows;
	
	public Transform missleBornTr;
    public Transform[] childPoses;
    public float MaxCD = 2;
    public float MinCD = 0.8f;
    public float RecoverSpeed = 0.05f;
    public float Phase2Duration = 20; //第二阶段持续20秒
    public GameObject[] ChildPrefabs;
    public GameObject[] ChildBombPrefabs;
    public GameObject MisslePrefab;
    public AudioClip throwChildSound;
    
	/// <summary>
	/// The realtimeSinceStartup value when the current timed state began. Real time is used so that
	/// the slowed timeScale does not stretch these waits.
	/// </summary>
	private float upTime;

	private BossAction[] bossActions;
	private int actionID;
	private BossAction curAction;
	public float updateTime;
    public int Phase3Health = 6; //在第三阶段时血量少于该值时增加攻击类型

    public GameObject throwChildParticle;
	public GameObject beHurtParticle;

	/// <summary>
	/// Only the Item layer is hit by either tap raycast, so the boss's own collider must be on Item
	/// to be hurt in Recover.
	/// </summary>
	int layerMask;

	private AnimationState animState;
	private Vector3 tapPos;
	public Vector3 getHurtPos;

	public GameObject leftChild;
	public GameObject rightChild;
	public GameObject[] childRobots;

	void Start () {

		animator = GetComponent<Animator>();

		state = RobotBossState.Attack;
		
		layerMask = 1 << LayerMask.NameToLayer("Item");
	}

	public void Init(BossCtrl bossCtrl)
	{
		state = RobotBossState.Attack;

		attackNum = 0;
		actionID = 0;
		
		this.bossCtrl = bossCtrl;
		// Each string in bossCtrl.Action becomes one BossAction. There must be at least one, or
		// the next line throws.
		bossActions = System.Array.ConvertAll(bossCtrl.Action, a => new BossAction(a));
		curAction = bossActions[actionID];

        MaxCD = bossCtrl.Phase2MaxCD;
        MinCD = bossCtrl.Phase2MinCD;
        Health = bossCtrl.Phase2health;
        Phase3Health = bossCtrl.Phase3Health;
        RecoverSpeed = bossCtrl.Phase2RecoverSpeed;
        Phase2Duration = bossCtrl.Phase2Duration;

		// The attack cooldown starts at its slowest value and shrinks with each attack.
		attackCD = MaxCD;
		
		updateTime = 0f;

        // Three slots: 0 is left, 1 is middle and 2 is right. childPoses is indexed into these
        // arrays, so it can hold at most three poses.
        childRobots = new GameObject[3];
        childThrows = new ChildRobotCtrl[3];
	}

	void Update () {
		if (Master.GameState != GameState.Running)
            return;

        // Game time since Init, affected by timeScale. It is compared with Phase2Duration to
        // switch the attack pool and allow bombs.
        updateTime += Time.deltaTime;
        
        UpdateAnimation();
        
        UpdateState();
	}

	private void UpdateAction()
	{
        attackCD = curAction.attackCD;
    }

	private void UpdateState()
	{

		switch (state)
		{
			case RobotBossState.Show:
				break;
			case RobotBossState.MoveToPlayer:
                // Each frame moves timeScale 5% of the way toward 0.1, for example 1, then 0.955,
                // then about 0.912. After 1.5 real seconds it is forced to 0.01.
                if(Time.timeScale > 0)
				    Time.timeScale = Mathf.Lerp(Time.timeScale, 0.1f, 0.05f);
                
				if(upTime + 1.5f < Time.realtimeSinceStartup)
                {
					Time.timeScale = 0.01f;
					EnterWaitTapState();
				}
                break;
			case RobotBossState.WaitTap:
				// WaitTap ends when PlayerAttackTime real seconds have passed or every thrown
				// child has been tapped.
				if(upTime + PlayerAttackTime < Time.realtimeSinceStartup
                || enemyNum == 0)
                {
                    Time.timeScale = 1f;
                    // after the action's attacks the boss recovers, open to the player's taps
                    state = attackNum >= curAction.attackNum ? RobotBossState.Recover : RobotBossState.Attack;
                    upTime = Time.realtimeSinceStartup;
                }
				UpdateInput();
				break;
			case RobotBossState.Attack:
                break;
			case RobotBossState.Recover:
				// Example with three actions: actionID 2 becomes 3 % 3 = 0, so the pattern loops.
				if(upTime + curAction.recoverTime < Time.realtimeSinceStartup)
                {
					state = RobotBossState.Attack;
                    actionID ++;
                    actionID %= bossActions.Length;
                    curAction = bossActions[actionID];
                    attackNum = 0;

                    // Refills the empty child slots for the new action.
                    CreateChildRobots();
                }
				else
					UpdateBeAttack();
				break;
			case RobotBossState.Die:
                // Waits 2.5 real seconds, then hands off to bossCtrl.Die. Disabling the component
                // stops further Updates.
                if (upTime + 2.5f < Time.realtimeSinceStartup)
                {
					bossCtrl.Die();
                    this.enabled = false;
                }
				break;
		}
	}

	private void UpdateAnimation()
	{
		
		// Attack timing only advances while layer 0 plays "idle", so the countdown pauses during
		// attack and hurt animations.
		if(animator.GetCurrentAnimatorStateInfo(0).IsName("idle")) //攻击判断
		{	
			attackTime += Time.deltaTime;
			
			// Children spawn at half the cooldown so they are already in place when the attack
			// fires. For example, with an attackCD of 2 they spawn at 1 second and the attack
			// fires at 2.
			if(!isReady && attackTime > attackCD * 0.5f)
			{
				CreateChildRobots();
				isReady = true;
			}
			
			if(isReady && attackTime > attackCD  && state == RobotBossState.Attack)
			{
                attackNum ++;
                
				attackTime = 0;

                attackCD -= RecoverSpeed;
                // Example: with a MaxCD of 2, a RecoverSpeed of 0.05 and a MinCD of 0.8, the
                // cooldown goes 1.95, 1.9 and so on, and reaches 0.8 after 24 attacks.
                attackCD = Mathf.Clamp(attackCD, MinCD, MaxCD);

				isReady = false;
				upTime = Time.realtimeSinceStartup;

                // The integer upper bound is exclusive. Before Phase2Duration, attackID is 1 to 4.
                // After it, attackID is 3 to 4, or 3 to 5 once Health drops below Phase3Health.
                if (updateTime < Phase2Duration)
                    attackID = UnityEngine.Random.Range(1, 5);
                else
                {
                    if (Health < Phase3Health)
                    {
                        attackID = UnityEngine.Random.Range(3, 6);
                    }
                    else
                    {
                        attackID = UnityEngine.Random.Range(3, 5);
                    }
                    
                }

				animator.SetInteger("attackID", attackID);
				animator.SetTrigger("attackTrigger");
			}
		}
	}
	
	private void EnterWaitTapState()
	{
		state = RobotBossState.WaitTap;
		upTime = Time.realtimeSinceStartup;

        if (rightChildThrow != null)
        {
            Debug.Log("EnterWaitTapState  rightChild:" + rightChildThrow.transform.position);
        }

        if (leftChildThrow != null)
        {
            Debug.Log("EnterWaitTapState leftChild:" + leftChildThrow.transform.position);
        }
	}

	private void UpdateInput()
	{
		// The tap position is always read from Input.mousePosition. touchCount stays above zero
		// for every frame a finger is held down.
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
			tapPos = Input.mousePosition;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(tapPos);
			if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
                ChildRobotCtrl child = hit.collider.GetComponent<ChildRobotCtrl>();
                if (child != null)
                {
                    child.Die();
                    // Every ChildRobotCtrl hit lowers enemyNum. Only the left and right throws
                    // clear their field and notify the UI, with 1 for right and 2 for left.
                    enemyNum --;
                    if (child == rightChildThrow)
                    {
                        rightChildThrow = null;
                        LTUIInterface.instance.TapClickItem(1);
                    }
					else if (child == leftChildThrow)
                    {
                        leftChildThrow = null;
                        LTUIInterface.instance.TapClickItem(2);
                    }
                }
            }
			
			// Normal speed returns as soon as the last thrown child dies, and WaitTap then exits
			// on the next frame.
			if(enemyNum == 0)
            {
				Time.timeScale = 1;
			}
		}
	}
	
	private void UpdateBeAttack()
	{
		if(Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
			tapPos = Input.mousePosition;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(tapPos);
			if (Physics.Raycast(ray, out hit, 100, layerMask))
            {
				// Only a hit on the boss's own collider counts as damage.
				if(hit.collider.gameObject == gameObject)
					GetHurt();
			}
		}
	}

	public void GetHurt()
	{
		// Reaching zero or below sets the animator's health and enters Die. Otherwise a particle
		// spawns at the getHurtPos offset and a hurtID from 1 to 3 plays.
		Health --;
		
		if(Health <= 0)
        {
			animator.SetInteger("health", Health);
			upTime = Time.realtimeSinceStartup;
			state = RobotBossState.Die;
		}
        else
        {
			Instantiate(beHurtParticle, transform.position+getHurtPos, transform.rotation);
			animator.SetInteger("hurtID", UnityEngine.Random.Range(1, 4));
			animator.SetTrigger("hurtTrigger");
		}
	}

    /// <summary>
    /// 需要根据boss发射子对象数量配置发射表现，配置几个就创建几个子对象。比如三个 就是左中右
    /// </summary>
    public void CreateChildRobots()
    {
        // Only empty slots are filled, so after a left throw only slot 0 is recreated. After
        // Phase2Duration, each new child has a 1 in 3 chance of being a bomb.
        for (int i = 0; i< childPoses.Length; i ++)
        {
            if (childRobots[i] == null)
            {
                //照规则，这里是创建左、中、右三个激光球
                Debug.LogWarning("CreateChildRobot : " + i);
				
				if (updateTime > Phase2Duration && UnityEngine.Random.Range(0, 3) == 1)
				{
	                childRobots[i] = GameObject.Instantiate(ChildBombPrefabs[UnityEngine.Random.Range(0, ChildBombPrefabs.Length)]) as GameObject;
	            }
	            else
	            {
                    childRobots[i] = GameObject.Instantiate(ChildPrefabs[UnityEngine.Random.Range(0, ChildPrefabs.Length)]) as GameObject;
	            }

                // The child is placed under the boss's parent at its pose, and it must carry a
                // ChildRobotCtrl.
                childRobots[i].transform.parent = this.transform.parent;
                childRobots[i].transform.position = childPoses[i].position;
                childRobots[i].transform.rotation = childPoses[i].rotation;

                ChildRobotCtrl ctrl = childRobots[i].GetComponent<ChildRobotCtrl>();
                ctrl.robotBossCtrl = this;
            }
        }
    }

    public void ThrowChildRobot(int dir)
    {
        // An empty slot does nothing. Otherwise the child is detached and counted in enemyNum,
        // then given dir-1 (so -1, 0 or 1) as its direction, plus whether attackNum has passed
        // phase2AttackNum.
        if (childRobots[dir] != null)
        {
            enemyNum++;
            Instantiate(throwChildParticle, childRobots[dir].transform.position + Vector3.up*1.8f, childRobots[dir].transform.rotation);
            childRobots[dir].transform.parent = null;
            childThrows[dir] = childRobots[dir].GetComponent<ChildRobotCtrl>();
            if (dir == 0) leftChildThrow = childThrows[dir];
            else if (dir == 2) rightChildThrow = childThrows[dir];
            childThrows[dir].EnableMove(dir - 1, attackNum > phase2AttackNum);

            childRobots[dir] = null;
            if (throwChildSound != null && MusicManager.instance != null)
            {
            }
        }
    }

    public void AttackLeft()
    {
		//随机发射中间的激光球，概率1/3
        if (UnityEngine.Random.Range(1, 4) == 1) //激光导弹
		{
			if (childThrows[1] == null && childRobots[1] != null)
            {
                //发射1号中间激光球.
                ThrowChildRobot(1);
				return;
			}
		}
		//发射0号左边激光球
		ThrowChildRobot(0);
		
    }

    public void AttackRight()
    {
        //随机发射中间的激光球，概率1/3
        if (UnityEngine.Random.Range(1, 4) == 1) //激光导弹
		{
			if (childThrows[1] == null && childRobots[1] != null)
            {
                //发射1号中间激光球.
                ThrowChildRobot(1);
				return;
			}
		}
		//发射2号右边激光球
		ThrowChildRobot(2);
    }

    public void AttackMissle()
    {
        // The missile spawns at missleBornTr and is not counted in enemyNum, so WaitTap does not
        // wait for it.
        ChildRobotCtrl ctrl = (GameObject.Instantiate(MisslePrefab, missleBornTr.position, missleBornTr.transform.rotation) as GameObject).GetComponent<ChildRobotCtrl>();
        ctrl.robotBossCtrl = this;
        ctrl.EnableMove(0,true);
    }

    private void CreateMissle()
    {
    }
}

/// <summary>
/// One step of the boss pattern: how many attacks come before Recover and how many real seconds
/// Recover lasts.
/// </summary>
public class BossAction
{
    public int attackNum;
    public float attackCD;
    public float recoverTime;

    /// <summary>
    /// The format is "attackNum_attackCD_recoverTime", for example "3_1.5_2", with a dot decimal on
    /// any device.
    /// </summary>
    public BossAction(string action)
    {
        // A string with fewer than three parts throws.
        string[] actionDetail = action.Split('_');
        attackNum = int.Parse(actionDetail[0]);
        attackCD = float.Parse(actionDetail[1], System.Globalization.CultureInfo.InvariantCulture);
        recoverTime = float.Parse(actionDetail[2], System.Globalization.CultureInfo.InvariantCulture);
    }
}
