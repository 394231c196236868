using UnityEngine;

/// <summary>
/// 技能控制: the player's timed skill states — magnet, shield, ride, fly and grow-up — and the
/// ends of the skill cutscenes. SkillManager starts them (props and skills); magnet and ride run
/// out by themselves, the shield lasts until SkillManager.EndProp destroys it.
/// </summary>
public class SkillControl : MonoBehaviour
{
	public static SkillControl instance;

	Character character;
	CharacterControl characterCtrl;

	float magnetTime;
	float rideTime;

	void Awake()
	{
		instance = this;
		character = GetComponent<Character>();
		characterCtrl = GetComponent<CharacterControl>();
	}

	void Update()
	{
		if (!Master.IsGameRun)
			return;
		if (character.isMagnet)
		{
			magnetTime -= Time.deltaTime;
			if (magnetTime <= 0f)
				character.isMagnet = false;
		}
		if (character.isRide)
		{
			rideTime -= Time.deltaTime;
			if (rideTime <= 0f)
				EndRideDriver();
		}
	}

	/// <summary>
	/// 磁铁: duration 秒内吸金币
	/// </summary>
	public void UseMagnet(float duration, SkillLauncher launcher)
	{
		character.isMagnet = true;
		magnetTime = duration;
		GameEventDispatcher.dispatcherEvent(characterCtrl, new CharacterUseMagnetEvent(duration));
	}

	/// <summary>
	/// 护盾: 挡住伤害, 直到 DestroyShield
	/// </summary>
	public void EquipShield(float duration)
	{
		character.isShield = true;
	}

	public void DestroyShield()
	{
		character.isShield = false;
	}

	/// <summary>
	/// 坐骑: time 秒内骑乘, 撞飞障碍
	/// </summary>
	public void StartRideDriver(float time)
	{
		character.isRide = true;
		rideTime = time;
		if (characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.startDriver();
	}

	public void EndRideDriver()
	{
		if (!character.isRide)
			return;
		character.isRide = false;
		rideTime = 0f;
		if (characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.endDriver();
	}

	/// <summary>
	/// 结束飞行
	/// </summary>
	public void EndFly()
	{
		if (!character.isFly)
			return;
		character.isFly = false;
		characterCtrl.OnFlyOver();
	}

	/// <summary>
	/// 结束变大
	/// </summary>
	public void EndGrowUp()
	{
		if (!character.isGrowUp)
			return;
		character.isGrowUp = false;
		if (characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.ChangeModelScale(1f);
	}

	/// <summary>
	/// 宠物技能起手动画: 期间无敌
	/// </summary>
	public void onSkillStartAniStart()
	{
		character.isInvicinble = true;
	}

	public void onSkillStartAniOver()
	{
		character.isInvicinble = false;
	}

	/// <summary>
	/// 角色技能动画结束: 回到跑步
	/// </summary>
	public void OnSkillOver()
	{
		if (Master.IsGameRun && characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.PlayRunAni();
	}

	/// <summary>
	/// 武器技能动画结束: 回到跑步
	/// </summary>
	public void OnWeaponSkillOver()
	{
		if (Master.IsGameRun && characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.PlayRunAni();
	}
}
