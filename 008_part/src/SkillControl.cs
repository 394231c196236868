using UnityEngine;

/// <summary>
/// 技能控制: the player's timed skill states — magnet, shield, ride, fly and grow-up — and the
/// ends of the skill cutscenes. SkillManager starts them (props and skills); magnet, ride and
/// grow-up run out by themselves, the shield lasts until SkillManager.EndProp destroys it. The
/// ride brings the mount's model (Players/Driver/Driver_1, a DriverModelController) under the
/// player's model container; grow-up (CharacterGrowUpEvent, e.g. a GrowupTest box on the road)
/// scales the player's model up through ModelScaler and back when it ends.
/// </summary>
public class SkillControl : MonoBehaviour
{
	public static SkillControl instance;

	Character character;
	CharacterControl characterCtrl;

	float magnetTime;
	float rideTime;
	float growUpTime;
	//坐骑模型
	GameObject driverModel;
	//变大倍数
	public float growUpScale = 2f;

	void Awake()
	{
		instance = this;
		character = GetComponent<Character>();
		characterCtrl = GetComponent<CharacterControl>();
	}

	void Start()
	{
		GameEventDispatcher.addListener(CharacterGrowUpEvent.Name, OnGrowUpEvent);
	}

	void OnDestroy()
	{
		GameEventDispatcher.removeListener(CharacterGrowUpEvent.Name, OnGrowUpEvent);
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
		if (character.isGrowUp)
		{
			growUpTime -= Time.deltaTime;
			if (growUpTime <= 0f)
				EndGrowUp();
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
		if (driverModel == null)
		{
			driverModel = Instantiate(Resources.Load(PathConfig.DRIVER_MODEL_RESOURCE_PATH + 1, typeof(GameObject))) as GameObject;
			Transform container = characterCtrl.playerModelCtrl != null ? characterCtrl.playerModelCtrl.transform.parent : transform;
			driverModel.transform.parent = container;
			driverModel.transform.localPosition = Vector3.zero;
			driverModel.transform.localRotation = Quaternion.identity;
			driverModel.GetComponent<DriverModelController>().init(characterCtrl);
		}
		if (characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.startDriver();
		HowinLog.Log("Ride: " + time + " s");
	}

	public void EndRideDriver()
	{
		if (!character.isRide)
			return;
		character.isRide = false;
		rideTime = 0f;
		if (driverModel != null)
			Destroy(driverModel);
		driverModel = null;
		if (characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.endDriver();
		HowinLog.Log("Ride over");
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
	/// 变大: duration 秒内模型放大 growUpScale 倍
	/// </summary>
	void OnGrowUpEvent(object sender, GameEvent evt)
	{
		character.isGrowUp = true;
		growUpTime = (evt as CharacterGrowUpEvent).duration;
		if (characterCtrl.playerModelCtrl != null)
			ModelScaler.instance.ScaleMode(characterCtrl.playerModelCtrl.gameObject, growUpScale * Vector3.one);
		HowinLog.Log("Grow up: " + growUpTime + " s");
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
			ModelScaler.instance.ScaleMode(characterCtrl.playerModelCtrl.gameObject, Vector3.one);
		HowinLog.Log("Grow up over");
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
	/// 角色技能动画结束: 游戏从技能动画的暂停中继续, 回到跑步
	/// </summary>
	public void OnSkillOver()
	{
		if (Master.GameState == GameState.Pause)
			Master.SetState(GameState.Running);
		if (Master.IsGameRun && characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.PlayRunAni();
	}

	/// <summary>
	/// 武器技能动画结束: 游戏从技能动画的暂停中继续, 回到跑步
	/// </summary>
	public void OnWeaponSkillOver()
	{
		if (Master.GameState == GameState.Pause)
			Master.SetState(GameState.Running);
		if (Master.IsGameRun && characterCtrl.playerModelCtrl != null)
			characterCtrl.playerModelCtrl.PlayRunAni();
	}
}
