/*
 * Derives from UIInterface so the UI layer can query and drive the running game. Pause and resume
 * set Master.GameState and the Root Timekeeper clock. Skill and prop requests are checked against
 * game state, tutorial status and player conditions before they go to SkillManager. Weapon, pet
 * and animation requests are passed on to PlayerControl, ShipsControl and GameEventDispatcher.
 * SaveGameStateAndPause and ReverseGameState work as a pair through Master.PreGameState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class RowingUIGameInterface : UIInterface
{
	public bool PauseGame()
	{
		// Pausing is refused unless the game is Running and Master.canPause allows it, and the
		// bool tells the caller whether the pause happened.
		if (Master.GameState == GameState.Running && Master.canPause)
		{
			Master.GameState = GameState.Pause;
			// Besides GameState, the Timekeeper clock named Root is paused, so time measured by
			// that clock stops too.
			Singleton<Timekeeper>.instance.Clock("Root").paused = true;
			return true;
		}
		return false;
	}

	public void ResumeGame()
	{
		// Resume sets Running and unpauses the clock without checking the prior state.
		Master.GameState = GameState.Running;
		Singleton<Timekeeper>.instance.Clock("Root").paused = false;
	}

	public int getPlayerItemDropAdd()
	{
		int result = 1;
		return result;
	}

	public bool getIsRowing()
	{
		return true;
	}

	public void setXiaobaiDistance(int distance)
	{
	}

	public string getStartTime()
	{
		return "0";
	}

	public bool isTutorial()
	{
		if (TutorialManager.Instance != null)
		{
			// When no TutorialManager exists the answer is false; otherwise it comes from
			// IsTutorialByPlayerPrefs.
			return TutorialManager.Instance.IsTutorialByPlayerPrefs;
		}
		return false;
	}

	public void addPet()
	{
	}

	public int getDistance()
	{
		return 1111;
	}

	public bool isDoubleCoin()
	{
		return false;
	}

	public bool isPowerUpShark()
	{
		return false;
	}

	public bool isPowerUpDophin()
	{
		return false;
	}

	public bool IsCanUseProp(PropType propType, ref float duration)
	{
		// Props are allowed only while Master.IsGameRun holds and no tutorial is active. Unlike
		// UseProp, this method leaves duration unchanged.
		if (Master.IsGameRun && !TutorialManager.Instance.IsTutorialByPlayerPrefs)
		{
			// Frank is the one prop blocked while the player is in shoot mode or the character's
			// isInArir flag is set.
			if (propType == PropType.Frank && (PlayerControl.Instance.isShootMode || PlayerControl.Instance.character.isInArir))
			{
				return false;
			}
			return true;
		}
		return false;
	}

	public bool UseProp(PropType propType, ref float duration)
	{
		if (Master.IsGameRun && !TutorialManager.Instance.IsTutorialByPlayerPrefs)
		{
			if (propType == PropType.Frank && (PlayerControl.Instance.isShootMode || PlayerControl.Instance.character.isInArir))
			{
				return false;
			}
			// SkillManager receives 10 as its second argument, and the value it returns is written
			// back through the ref duration.
			duration = SkillManager.Instance.UseProp(propType, 10f);
			return true;
		}
		return false;
	}

	public int getPowerUpItemNum()
	{
		return 0;
	}

	public int getRideSharkPropNum()
	{
		return 0;
	}

	public int getRideDolphinPropNum()
	{
		return 0;
	}

	public void overCg()
	{
		// The GameObject named Control is looked up on every call before OverCG is sent.
		// DontRequireReceiver stops an error when no component handles the message.
		GameObject.Find("Control").SendMessage("OverCG", SendMessageOptions.DontRequireReceiver);
	}

	public string getObstacleName()
	{
		return "ObstacleName";
	}

	public string getPlayerRunTime()
	{
		return string.Empty;
	}

	public int getPlayerScore()
	{
		return 2000;
	}

	public void createRoadAndRole(bool bl)
	{
		// The bl argument is ignored, and the call only upgrades the role on the player container.
		PlayerControl.Instance.playerContainer.UpgradeRoleInGame();
	}

	public void Resurrection()
	{
		PlayerControl.Instance.Resurrection();
	}

	public float getLoadAssetPercent()
	{
		// Returns 0 when no AssetManager exists, so a loading display reads as not started.
		if (AssetManager.Instance != null)
		{
			return AssetManager.Instance.loadPercent;
		}
		return 0f;
	}

	public void ResetLoadPercent()
	{
		if (AssetManager.Instance != null)
		{
			AssetManager.Instance.loadPercent = 0f;
		}
	}

	public bool isAssetLoading()
	{
		return false;
	}

	public void PlayHumanAnima(GameObject player)
	{
	}

	public void playHumanHello(GameObject player)
	{
	}

	public int getSingleRoundCoin()
	{
		return 100;
	}

	public int getPlayerSingleRoundCurrencyWithoutEncode()
	{
		return 100;
	}

	public void addCoin(int num)
	{
	}

	public void setDoubleCoin(bool bl)
	{
	}

	public int acquiredToyCardDistance
	{
		get
		{
			return 100;
		}
		set
		{
		}
	}

	public Dictionary<int, Item> costItem()
	{
		return null;
	}

	public Item acquiredToyCard
	{
		get
		{
			return null;
		}
		set
		{
		}
	}

	public int disCheck
	{
		get
		{
			return 1000;
		}
		set
		{
		}
	}

	public bool isPre1000
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public void OnRide()
	{
	}

	public void ReverseGameState()
	{
		// Restores whatever PreGameState holds, which is the state saved by the last
		// SaveGameStateAndPause.
		Master.GameState = Master.PreGameState;
	}

	public void SaveGameStateAndPause()
	{
		// The current state is stored before pausing so ReverseGameState can return to it. A
		// second call while paused overwrites the stored state with Pause.
		Master.PreGameState = Master.GameState;
		Master.GameState = GameState.Pause;
	}

	public bool IsGameRunState()
	{
		return Master.GameState == GameState.Running;
	}

	public void PlayChoiceAnima(int petId)
	{
		DortanorLog.Log("PlayChoiceAnima:" + petId);
		// Pet ids from the UI are passed on plus one, so petId 0 becomes animation value 1. Role
		// ids in PlayRoleChoiceAnima pass through unchanged.
		GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Pet_Idle, petId + 1, 0f));
	}

	public void PlayRoleChoiceAnima(int aniId)
	{
		DortanorLog.Log("PlayRoleChoiceAnima:" + aniId);
		GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Role_Idle, aniId, 0f));
	}

	public void PlayNeedPetAni()
	{
		DortanorLog.Log("PlayNeedPetAni:");
		GameEventDispatcher.dispatcherEvent(null, new AnimatorEvent(AnimatorEventType.Need_Pet, 0, 0f));
	}

	public bool UseSkill(int skillID, int skillLevel, ref float cdTime)
	{
		// The request is refused while skills are disabled, during a tutorial, or outside Running,
		// and cdTime is then left untouched.
		if (!SkillManager.Instance.canUseSkill || TutorialManager.Instance.IsTutorialByPlayerPrefs || Master.GameState != GameState.Running)
		{
			return false;
		}
		// skillID is 1-based. With three skills, ids 1 to 3 map to skillList indexes 0 to 2, and
		// any other id returns false.
		if (skillID > 0 && skillID <= SkillManager.Instance.skillList.Count)
		{
			cdTime = SkillManager.Instance.skillList[skillID - 1].GetCDTime(skillLevel);
			return true;
		}
		return false;
	}

	public int getSkillItemId(int skillID)
	{
		if (skillID > 0 && skillID <= SkillManager.Instance.skillList.Count)
		{
			return SkillManager.Instance.skillList[skillID - 1].itemID;
		}
		// -1 marks an id outside the range 1 to skillList.Count.
		return -1;
	}

	public float GetSkillCDTime(int skillID, int skillLevel)
	{
		if (skillID > 0 && skillID <= SkillManager.Instance.skillList.Count)
		{
			return SkillManager.Instance.skillList[skillID - 1].GetCDTime(skillLevel);
		}
		return 0f;
	}

	public void PlayRoleFailAnim()
	{
		DortanorLog.Log("PlayRoleFailAnim_");
		if (null != PlayerControl.Instance)
		{
			// Random.Range(1, 3) on ints picks failure variant 1 or 2.
			GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Failed, UnityEngine.Random.Range(1, 3), 0f));
		}
	}

	public void CallWeapon()
	{
		// This and the weapon and bomb calls that follow go straight to ShipsControl or the
		// player's attackCtrl without checking game state.
		ShipsControl.instance.CallMech();
	}

	public void UseSuperShield()
	{
		PlayerControl.Instance.attackCtrl.UseSuperShield();
	}

	public void UseMissile(Vector3 screenPosition)
	{
		PlayerControl.Instance.attackCtrl.UseMissile(screenPosition);
	}

	public void UseSuperBomp()
	{
		PlayerControl.Instance.attackCtrl.UseSuperBomb();
	}

	public void UseFrozenBomb()
	{
		PlayerControl.Instance.attackCtrl.UseFrozenBomb();
	}

	public void UpGradeWeapon(int level)
	{
	}

	public void CallMechNPC(int index)
	{
	}

	public void CallGuoBaoNPC(int index)
	{
	}

	public void UseMechSkill(int damage)
	{
		PlayerControl.Instance.attackCtrl.UseMechSkill(damage);
	}

	public bool IsCanUseWeaponSkill()
	{
		// Also blocks when a player skill or pet skill is already running, and when the character
		// is in the air, auto-moving or dead. A PetBossCtrl blocks only while its GameObject is
		// active.
		return SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && (!(PetBossCtrl.Instance != null) || !PetBossCtrl.Instance.gameObject.activeSelf) && !SkillManager.Instance.isPlayerSkilling && !SkillManager.Instance.isPetSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead;
	}

	public bool UseWeaponSkill()
	{
		// Must stay identical to IsCanUseWeaponSkill, otherwise the UI could show the skill as
		// usable and then have it refused.
		if (SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && (!(PetBossCtrl.Instance != null) || !PetBossCtrl.Instance.gameObject.activeSelf) && !SkillManager.Instance.isPlayerSkilling && !SkillManager.Instance.isPetSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead)
		{
			SkillManager.Instance.UseWeaponSkill();
			return true;
		}
		return false;
	}

	public bool IsCanUsePlayerSkill()
	{
		// Mirrors the weapon check, but it blocks on a running weapon or pet skill instead of a
		// running player skill.
		return SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && (!(PetBossCtrl.Instance != null) || !PetBossCtrl.Instance.gameObject.activeSelf) && !SkillManager.Instance.isPetSkilling && !SkillManager.Instance.isWeaponSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead;
	}

	public bool UsePlayerSkill()
	{
		if (SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && (!(PetBossCtrl.Instance != null) || !PetBossCtrl.Instance.gameObject.activeSelf) && !SkillManager.Instance.isPetSkilling && !SkillManager.Instance.isWeaponSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead)
		{
			SkillManager.Instance.UsePlayerNewSkill();
			return true;
		}
		return false;
	}

	public bool IsCanUsePetSkill(int count, float interval, float duration)
	{
		return SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && !SkillManager.Instance.isPlayerSkilling && !SkillManager.Instance.isWeaponSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead && false;
	}

	public bool UsePetSkill(int count, float interval, float duration)
	{
		// Unlike the weapon and player checks, this one does not look at PetBossCtrl.
		if (SkillManager.Instance.canUseSkill && !TutorialManager.Instance.IsTutorialByPlayerPrefs && Master.GameState == GameState.Running && !PlayerControl.Instance.character.isInArir && !SkillManager.Instance.isPlayerSkilling && !SkillManager.Instance.isWeaponSkilling && !PlayerControl.Instance.character.isAutoMove && !PlayerControl.Instance.character.isDead)
		{
			SkillManager.Instance.UsePetSkill(count, interval, duration);
			return true;
		}
		return false;
	}

	public void UseRoleSkill(int damage)
	{
		PlayerControl.Instance.attackCtrl.UseRoleSkill(damage);
	}

	public void DoLevelComplete()
	{
		LevelModelManager.Instance.DoLevelComplete();
	}

	public void PreViewMechWeapon(int level, int mechIndex)
	{
		MechPreViewController.instance.ShowMechPreView(level, mechIndex);
	}

	public void ShowDefenseObjHintArrow(bool isShow)
	{
		if (DefenseProtectObj.instance != null)
		{
			DefenseProtectObj.instance.ShowHintArrow(isShow);
		}
	}

	public int GetDefenseObjCurPlayerIndex()
	{
		if (DefenseProtectObj.instance != null)
		{
			// -1 means no DefenseProtectObj exists in the scene.
			return DefenseProtectObj.instance.curPlayerIndex;
		}
		return -1;
	}

	public void ChangeShootBulletTyoe(int bulletType)
	{
		if (PlayerControl.Instance.playerModelCtrl != null)
		{
			// Only the first bullet emitter changes type, and bulletType is passed on unchanged.
			PlayerControl.Instance.playerModelCtrl.BulletEmitters[0].ChangeShootBulletType(bulletType);
		}
	}

	public void TakeWeapon()
	{
		PlayerControl.Instance.playerContainer.playerModelCtrl.CheckWeapon();
	}

	public void PutDownWeapon()
	{
		PlayerControl.Instance.playerContainer.playerModelCtrl.UnloadWeapon();
	}

	public void ReloadPet()
	{
		ShipsControl.instance.CreatePet();
	}

	public bool IsShootMode()
	{
		// Returns false when no PlayerControl exists.
		return null != PlayerControl.Instance && PlayerControl.Instance.isShootMode;
	}

	public void HideBossHealth()
	{
	}

	public void HandleSwipe(int _swiperDir)
	{
		if (null != PlayerControl.Instance)
		{
			// The int from the UI is cast directly to SwipeDir, so it must match that enum's
			// values.
			PlayerControl.Instance.playerInput.HandleSwipe((SwipeDir)_swiperDir);
		}
	}

	public void DoubleDamageHurt()
	{
		if (null != PlayerControl.Instance)
		{
			// Stays on until CloseDoubleDamageHurt clears it.
			PlayerControl.Instance.character.isShootDoubleDamage = true;
		}
	}

	public void CloseDoubleDamageHurt()
	{
		if (null != PlayerControl.Instance)
		{
			PlayerControl.Instance.character.isShootDoubleDamage = false;
		}
	}
}
