/*
 * A scene singleton, set in Awake, that starts player, weapon and pet skill cutscenes and props. A
 * skill start sets its skilling flag, and most starts also pause the game, make the character
 * invincible and hide its shadow before playing an animation with a callback. The matching end
 * callback clears the flag and undoes part of that setup. Voice lines are played later through
 * Invoke, with a delay looked up by role or pet index. Initialize must run once PlayerControl
 * exists.
 */
using UnityEngine;
using System.Collections.Generic;
public class SkillManager : MonoBehaviour
{
	public SkillControl skillControl;
	public List<Skill> skillList;
	public int skillID;
	[HowinInspectorLabel("坐骑道具持续时间")]
	public float RidePropTime = 10f;
	private Skill skill;
	public SkillInfo curSkill = new SkillInfo();
	public bool canUseSkill;
	/// <summary>
	/// Indexed by roleIndex, or by the pet index for the pet array; an index past 7 or 6 entries
	/// throws.
	/// </summary>
	public float[] roleSkillVoiceDelayTime = new float[7];
	public float[] roleWeaponSkillVoiceDelayTime = new float[7];
	public float[] petSkillVoiceDelayTime = new float[6];
	[HideInInspector]
	public bool needShowWeapon = false;
	[HideInInspector]
	public bool isWeaponSkilling = false;
	[HideInInspector]
	public bool isPlayerSkilling = false;
	[HideInInspector]
	public bool isPetSkilling = false;
	public GameObject[] skillCGPrefabs;
	/// <summary>
	/// Assigned in Awake, so it is null before that and points to the last instance that woke.
	/// </summary>
	private static SkillManager instance;
	public static SkillManager Instance
	{
		get
		{
			return instance;
		}
	}
	private void Awake()
	{
		instance = this;
		canUseSkill = false;
	}
	public void Initialize()
	{
		InitData();
		skillControl = PlayerControl.Instance.GetComponent<SkillControl>();
	}
	private void InitData()
	{
		try
		{
			// Fills skillList from the config; a failure is only logged, and the list keeps its
			// previous contents.
			FileUtil.loadConfig("skillConfig", ref skillList, null, false);
		}
		catch (System.Exception ex)
		{
			Debug.LogError(ex.Message);
		}
	}
	[ContextMenu("使用武器技能")]
	public void UseWeaponSkill()
	{
		isWeaponSkilling = true;
		ClearHeroAround();
		ShowPlayerWeaponSkillCG();
		PlayerControl.Instance.playerModelCtrl.HideFireRayLine();
		Invoke("PlayWeaponSkillVoice", roleWeaponSkillVoiceDelayTime[PlayerControl.Instance.playerModelCtrl.roleIndex]);
	}
	private void PlayWeaponSkillVoice()
	{
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayWeaponSkill(PlayerControl.Instance.playerModelCtrl.roleIndex);
		}
	}
	public void UsePlayerSkill()
	{
		isPlayerSkilling = true;
		ShowPlayerSkillCG();
	}
	public void UsePlayerNewSkill()
	{
		isPlayerSkilling = true;
		// Both the Master state and the "Root" clock are paused; OnPlayerNewSkillCGEnd resumes
		// both.
		Master.SetState(GameState.Pause);
		Singleton<Timekeeper>.instance.Clock("Root").paused = true;
		PlayerControl.Instance.HideShadow();
		PlayerControl.Instance.character.isInvicinble = true;
		ClearHeroAround();
		PlayerControl.Instance.playerModelCtrl.PlayPlayerNewSkillAni(OnPlayerNewSkillCGEnd);
		PlayerControl.Instance.playerModelCtrl.HideFireRayLine();
		Invoke("PlayDeviceSkillVoice", roleSkillVoiceDelayTime[PlayerControl.Instance.playerModelCtrl.roleIndex]);
	}
	/// <summary>
	/// Checks a 10-unit sphere around the player on the Monster and Obstacle layers. Hits are
	/// handled the same way as in CleanObstacleItem's trigger, but with no award, no audio and no
	/// shoot-mode check.
	/// </summary>
	private void ClearHeroAround()
	{
		Collider[] array = Physics.OverlapSphere(PlayerControl.Instance.trans.position, 10f, (1 << LayerMask.NameToLayer("Monster")) | (1 << LayerMask.NameToLayer("Obstacle")));
		Collider[] array2 = array;
		foreach (Collider collider in array2)
		{
			if (collider.CompareTag("Obstacle"))
			{
				ObstacleComponent componentInParent = collider.GetComponentInParent<ObstacleComponent>();
				if (componentInParent != null && componentInParent.CanBeHitFly())
				{
					componentInParent.OnHitBySkill();
				}
			}
			else if (collider.gameObject.layer == LayerMask.NameToLayer("Monster"))
			{
				MonsterControl componentInParent2 = collider.gameObject.GetComponentInParent<MonsterControl>();
				if (componentInParent2 != null)
				{
					if (componentInParent2 is PetBossCtrl)
					{
						(componentInParent2 as PetBossCtrl).OnSkillHurt();
					}
					else if (componentInParent2.isBoss)
					{
						componentInParent2.OnSkillHit();
					}
					else
					{
						componentInParent2.OnSkillKilled();
					}
				}
				else
				{
					collider.gameObject.SendMessageUpwards("OnSkillKilled", null, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}
	private void PlayDeviceSkillVoice()
	{
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayDeviceSkill(PlayerControl.Instance.playerModelCtrl.roleIndex);
		}
	}
	public void UsePetSkill(int count, float interval, float duration)
	{
		isPetSkilling = true;
		PetModelController.instance.PlayPetSkillAni(count, interval, duration, OnPetSkillCGEnd);
		Invoke("PlayPetSkillVoice", petSkillVoiceDelayTime[GameDataManager.getCurrentPetIndex()]);
	}
	private void PlayPetSkillVoice()
	{
		if (MusicManager.instance != null)
		{
			MusicManager.instance.PlayPetSkill(GameDataManager.getCurrentPetIndex());
		}
	}
	public void UseItemSkill()
	{
	}
	/// <summary>
	/// Returns the duration the caller should use. RIDE_DRIVER returns 30 while the ride itself
	/// runs for RidePropTime; other types return the argument unchanged.
	/// </summary>
	public float UseProp(PropType type, float duration = 10f)
	{
		switch (type)
		{
		case PropType.MAGNET:
			skillControl.UseMagnet(duration, SkillLauncher.PLAYER);
			break;
		case PropType.SHIELD:
			skillControl.EquipShield(duration);
			break;
		case PropType.RIDE_DRIVER:
			duration = 30f;
			skillControl.StartRideDriver(RidePropTime);
			break;
		}
		return duration;
	}
	/// <summary>
	/// SHIELD is the only prop with an end action.
	/// </summary>
	public void EndProp(PropType type)
	{
		switch (type)
		{
		case PropType.SHIELD:
			skillControl.DestroyShield();
			break;
		}
	}
	/// <summary>
	/// Each of these pet-skill methods dispatches an event carrying its SkillType and the duration
	/// stored in the skill field.
	/// </summary>
	public void SpeedUp()
	{
		GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.SPEEDUP, skill.duration));
	}
	public void RideDriver()
	{
		GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.RIDE_DRIVER, skill.duration));
	}
	public void FlyByPet()
	{
		GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.FLY_BY_PET, skill.duration));
	}
	public void GrowUp()
	{
		GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.GrowUp, skill.duration));
	}
	public void UseMagnet()
	{
		GameEventDispatcher.dispatcherEvent(this, new UsePetSkillEvent(SkillType.MAGNET, skill.duration));
	}
	public void ClearObstacle()
	{
		ShowPlayerSkillCG();
	}
	public void ShowPlayerSkillCG()
	{
		// Unlike the weapon and new-skill paths, this leaves the "Root" clock running.
		Master.SetState(GameState.Pause);
		PlayerControl.Instance.HideShadow();
		PlayerControl.Instance.playerModelCtrl.PlayPlayerSkillAni(OnSkillCGEnd);
		PlayerControl.Instance.character.isInvicinble = true;
	}
	public void ShowPlayerWeaponSkillCG()
	{
		Master.SetState(GameState.Pause);
		Singleton<Timekeeper>.instance.Clock("Root").paused = true;
		PlayerControl.Instance.HideShadow();
		// A one-shot flag, cleared once the weapon has been shown.
		if (needShowWeapon)
		{
			PlayerControl.Instance.playerModelCtrl.ShowWeapon();
			needShowWeapon = false;
		}
		PlayerControl.Instance.character.isInvicinble = true;
		PlayerControl.Instance.playerModelCtrl.PlayPlayerWeaponSkillAni(OnWeaponSkillCGEnd);
	}
	public void CreateSkillCG()
	{
		Master.SetState(GameState.Pause);
		int num = GameDataManager.getCurrentRoleIndex();
		// The prefab is chosen by the current role index.
		GameObject gameObject = Object.Instantiate(skillCGPrefabs[num]);
		gameObject.GetComponent<PlayerSkillCGCtrl>().Play(OnSkillCGEnd);
	}
	private void OnWeaponSkillCGEnd()
	{
		isWeaponSkilling = false;
		PlayerControl.Instance.ShowShadow();
		PlayerControl.Instance.playerModelCtrl.CheckWeapon();
		PlayerControl.Instance.character.isInvicinble = false;
		skillControl.OnWeaponSkillOver();
		// After a weapon skill, every boss showing weak points has them removed, and the clock is
		// resumed last.
		for (int i = 0; i < MonsterManager.Instance.monsters.Count; i++)
		{
			if (MonsterManager.Instance.monsters[i].isBoss && MonsterManager.Instance.monsters[i].isShowWeakPoint)
			{
				MonsterManager.Instance.monsters[i].DestroyAllWeakPoint();
			}
		}
		Singleton<Timekeeper>.instance.Clock("Root").paused = false;
	}
	private void OnSkillCGEnd()
	{
		// Hands over to SkillControl.OnSkillOver after clearing invincibility and the player-skill
		// flag.
		PlayerControl.Instance.character.isInvicinble = false;
		isPlayerSkilling = false;
		PlayerControl.Instance.ShowShadow();
		skillControl.OnSkillOver();
	}
	private void OnPetSkillCGEnd()
	{
		isPetSkilling = false;
		PlayerControl.Instance.ShowShadow();
	}
	private void OnPlayerNewSkillCGEnd()
	{
		isPlayerSkilling = false;
		PlayerControl.Instance.ShowShadow();
		Master.SetState(GameState.Running);
		Singleton<Timekeeper>.instance.Clock("Root").paused = false;
		PlayerControl.Instance.character.isInvicinble = false;
		for (int i = 0; i < MonsterManager.Instance.monsters.Count; i++)
		{
			if (MonsterManager.Instance.monsters[i].isBoss && MonsterManager.Instance.monsters[i].isShowWeakPoint)
			{
				MonsterManager.Instance.monsters[i].DestroyAllWeakPoint();
			}
		}
	}
}
