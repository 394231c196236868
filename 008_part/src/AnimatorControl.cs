/*
 * Drives a model's Animator by state name. Most play methods first write a selector parameter such
 * as IdleId, SkillId or DeadId, then go through Trigger. Trigger sets the matching trigger and
 * jumps straight into the state with Animator.Play, and plays the same name on a legacy Animation
 * when one exists. Ride, fire and roll-loop use bools instead; their stop methods, like Reset,
 * clear the bool and jump back to Run. Awake runs Init, which must have found or added an Animator
 * before the methods that use animator without a null check.
 */
using UnityEngine;

/// <summary>
/// 角色动画控制: the player's, pets' and drivers' models call it to play their Animator states.
/// Each play* sets the controller's trigger or parameter and enters the state, so the state
/// (its name and tag) is what GetCurrentAnimatorStateInfo reports afterwards.
/// </summary>
public class AnimatorControl : MonoBehaviour
{
	/// <summary>
	/// Init takes it from the children, or adds one to this object, when it is not assigned.
	/// </summary>
	public Animator animator;
	/// <summary>
	/// Optional; when present, Trigger plays a clip named the same as the Animator state.
	/// </summary>
	public Animation animation;

	/// <summary>
	/// Shared target for running, landing and every stop method, so they all return to one state.
	/// </summary>
	const string RunState = "Run";

	/// <summary>
	/// 找到模型上的 Animator (没有时加一个) 和老式 Animation
	/// </summary>
	public void Init()
	{
		if (animator == null)
			animator = GetComponentInChildren<Animator>();
		if (animator == null)
			animator = gameObject.AddComponent<Animator>();
		if (animation == null)
			animation = GetComponentInChildren<Animation>();
	}

	void Awake()
	{
		Init();
	}

	/// <summary>
	/// 设触发器并进入对应状态
	/// </summary>
	void Trigger(string trigger, string state)
	{
		if (animator == null)
			Init();
		// The trigger stays set until a transition consumes it, while Play enters the state at
		// once without waiting for that transition.
		animator.SetTrigger(trigger);
		animator.Play(state);
		if (animation != null)
			animation.Play(state);
	}

	//待机, id 选待机动作
	public void playIdle(int aniId)
	{
		// Written before Trigger so that the Idle state already sees the chosen action when it is
		// entered.
		animator.SetInteger("IdleId", aniId);
		Trigger("IdleTrigger", "Idle");
	}

	public void playIdle(uint aniId)
	{
		// Unchecked cast, so ids above int.MaxValue arrive negative; for example, 4294967295
		// becomes -1.
		playIdle((int)aniId);
	}

	public void PlayRunAni()
	{
		Trigger("RunTrigger", RunState);
	}

	/// <summary>
	/// 换跑步动作 (index 选跑法)
	/// </summary>
	public void changeRunAni(int index)
	{
		animator.SetInteger("RunId", index);
		Trigger("RunTrigger", RunState);
	}

	/// <summary>
	/// 跑步动画的播放速度, 1 为起跑速度
	/// </summary>
	public void SetRunSpeed(float speed)
	{
		// Guarded like Trigger, so the speed can be set even before Awake has run.
		if (animator == null)
			Init();
		animator.SetFloat("RunSpeed", speed);
	}

	public void playJump() { Trigger("JumpTrigger", "Jump"); }
	public void playHighJump() { Trigger("HighJumpTrigger", "HighJump"); }
	public void playRiseToAir() { Trigger("RiseToAirTrigger", "RiseToAir"); }
	/// <summary>
	/// Landing has no state of its own and goes straight back to running.
	/// </summary>
	public void playFallToGround() { Trigger("FallToGroundTrigger", RunState); }
	public void playRoll() { Trigger("RollTrigger", "Roll"); }

	public void PlayRollLoop()
	{
		// Stays true while looping; StopRollLoop and Reset set it back to false.
		animator.SetBool("RollLoop", true);
		Trigger("RollTrigger", "RollLoop");
	}

	public void StopRollLoop()
	{
		animator.SetBool("RollLoop", false);
		// Enters Run directly; no trigger is set on the way back.
		animator.Play(RunState);
	}

	public void playTurnLeft(int param = 0)
	{
		animator.SetInteger("TurnParam", param);
		Trigger("TurnLeftTrigger", "TurnLeft");
	}

	public void playTurnRight(int param = 0)
	{
		animator.SetInteger("TurnParam", param);
		Trigger("TurnRightTrigger", "TurnRight");
	}

	public void playAcc() { Trigger("AccTrigger", "Acc"); }

	/// <summary>
	/// 撞击加速, accTime 秒
	/// </summary>
	public void PlayAccHit(float accTime)
	{
		animator.SetFloat("AccTime", accTime);
		Trigger("AccHitTrigger", "AccHit");
	}

	public void playHurt() { Trigger("HurtTrigger", "Hurt"); }

	public void playDead(int param)
	{
		animator.SetInteger("DeadId", param);
		Trigger("DeadTrigger", "Dead");
	}

	public void playResurrection(int param)
	{
		animator.SetInteger("ResurrectionId", param);
		Trigger("ResurrectionTrigger", "Resurrection");
	}

	/// <summary>
	/// 技能动作; 状态的标签是 "Skill"
	/// </summary>
	public void playSkillAni(int skillId)
	{
		animator.SetInteger("SkillId", skillId);
		Trigger("SkillTrigger", "Skill");
	}

	public void stopSkill()
	{
		// Zero is written as the cleared skill selector before returning to Run.
		animator.SetInteger("SkillId", 0);
		animator.Play(RunState);
	}

	public void playMissionSuccess(int param)
	{
		animator.SetInteger("MissionId", param);
		Trigger("MissionSuccessTrigger", "MissionSuccess");
	}

	public void playMissionFailed(int param)
	{
		animator.SetInteger("MissionId", param);
		Trigger("MissionFailedTrigger", "MissionFailed");
	}

	public void playHitEnemy() { Trigger("HitEnemyTrigger", "HitEnemy"); }
	public void playNeedPet() { Trigger("NeedPetTrigger", "NeedPet"); }

	public void playSelectRoleAni(int roleId)
	{
		animator.SetInteger("RoleId", roleId);
		Trigger("SelectRoleTrigger", "SelectRole");
	}

	//骑乘
	public void playRide()
	{
		// Entered with a bool and Play only, with no trigger and without the legacy Animation.
		animator.SetBool("Ride", true);
		animator.Play("Ride");
	}

	public void stopPlayRide()
	{
		animator.SetBool("Ride", false);
		animator.Play(RunState);
	}

	public void playRideAirShip()
	{
		animator.SetBool("RideAirShip", true);
		animator.Play("RideAirShip");
	}

	public void stopPlayRideAirShip()
	{
		animator.SetBool("RideAirShip", false);
		animator.Play(RunState);
	}

	public void PlayRunToIdle() { Trigger("RunToIdleTrigger", "Idle"); }
	public void PlayUpTank() { Trigger("UpTankTrigger", "UpTank"); }
	public void PlayFlyIdle() { Trigger("FlyIdleTrigger", "FlyIdle"); }

	public void PlayOpenAni(int id)
	{
		animator.SetInteger("OpenId", id);
		Trigger("OpenTrigger", "Open");
	}

	//射击
	public void PlayFireAni()
	{
		animator.SetBool("Fire", true);
		animator.Play("ShootRun");
	}

	public void StopFireAni()
	{
		animator.SetBool("Fire", false);
		animator.Play(RunState);
	}

	/// <summary>
	/// 武器位置, 0 为空手
	/// </summary>
	public void SetWeaponPos(int pos)
	{
		// The int is stored in a float parameter, so 2 is read back as 2.0.
		animator.SetFloat("weaponPos", pos);
	}

	/// <summary>
	/// 开场动作
	/// </summary>
	public void PlayStartAnim() { Trigger("StartTrigger", "Start"); }

	/// <summary>
	/// 蹲下防守
	/// </summary>
	public void PlayHunkerAnim() { Trigger("HunkerTrigger", "Hunker"); }

	/// <summary>
	/// 重置触发器并回到跑步
	/// </summary>
	public void Reset()
	{
		if (animator == null)
			Init();
		animator.SetBool("RollLoop", false);
		animator.Play(RunState);
	}

	/// <summary>
	/// 清掉一个触发器
	/// </summary>
	public void ResetAnimator(string name)
	{
		// Clears a trigger that Trigger left set, so that a later transition does not fire on it.
		animator.ResetTrigger(name);
	}
}
