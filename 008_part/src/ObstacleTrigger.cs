/*
 * Runs a scripted level segment from a trigger volume: on the player's first entry it plays a list
 * of timed ExecuteConfig entries, and Execute routes each entry to the camera, player, ground,
 * monster, tutorial or UI systems. Waits use the Chronos Timeline fetched in Awake, so each entry
 * fires at its startTime offset on that clock. When a MonsterGeneratorManager is attached, the
 * player is switched to defense mode. The generator then calls AfterWaveFinish after each wave and
 * AfterMonsterGenFinish at the end, which replaces the main list with the after-defense list. Game
 * mode saved on Master, accumulated rotation, and tank and fire flags carry state from one entry
 * to later ones. DeSerialize rebuilds the trigger and its helper components from saved data, and
 * Init readies the collider before play.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Chronos;
using DG.Tweening;
using UnityEngine;

public class ObstacleTrigger : MonoBehaviour
{
	public int containerId;

	public int ObstacleID;

	public SimpleCreateMonster simpleCreaterMonster;

	public ChangeCameraAttri[] changeCameraAttris;

	public ChangeShootAttri changeShootAttir;

	public MonsterGeneratorManager monsterGeneratorManager;

	public RoadChooser roadChooser;

	public ExecuteConfig[] executeQuene;

	public ExecuteConfig[] afterDefenseExecuteQuene;

	public ExecuteConfig[] afterWavaExecuteQuene;

	public Transform[] cameraShowPathes;

	/// <summary>
	/// Set on the first player contact and not cleared anywhere in this class, so one instance
	/// starts its main queue at most once.
	/// </summary>
	private bool isTriggered;

	public float fixPlayerSpeed;

	private float oriHeroScale;

	/// <summary>
	/// Filled by DeSerialize, keyed by each created path object's name; the camera show paths are
	/// looked up by name from it.
	/// </summary>
	private Dictionary<string, Transform> movePathTransList;

	/// <summary>
	/// Chronos clock that times every queue wait and delayed action, so pausing or scaling this
	/// clock also delays the scripted entries.
	/// </summary>
	private Timeline timeline;

	private Collider col;

	public bool DontShowFinishCG;

	private float executeTimer;

	/// <summary>
	/// Gap between the current entry and the previous one, reused by ExecuteQuene on every step.
	/// </summary>
	private float delyTime;

	/// <summary>
	/// Number of matching deaths that ends a stop-and-kill phase; while it is zero, OnTargetDie
	/// ignores every death.
	/// </summary>
	private int TargetNum;

	private int curKillNum;

	private int[] TargetIds;

	/// <summary>
	/// Running sum of up-axis turns sent during the current main queue, so ChangeToFreeModel can
	/// send the opposite turn and undo them all at once.
	/// </summary>
	private int playerUpRotAngle;

	private float playerRotSpeed;

	private bool isTimeScaled;

	private float timeScaleTimer;

	private float timePass;

	private bool wasDriveOnTank;

	public bool useTankAfterAll;

	private bool needUsetankAfterAll;

	/// <summary>
	/// Set by a queue entry; once true, the end of the main queue, the end of monster generation
	/// and the switch to free mode all apply useFireAfterAll to the bullet emitter.
	/// </summary>
	private bool needConfigFireEnable;

	public bool useFireAfterAll;

	public float wakeMonsterTime = 5f;

	private ExecuteConfig[] curWaveExecute;

	/// <summary>
	/// True while a per-wave list is playing; AfterWaveFinish refuses new waves until it clears.
	/// </summary>
	private bool isExecuteWaveQueneing;

	private float executeWaveTimer;

	/// <summary>
	/// One-shot flag: when the gift step cannot show its gift, the next camera-switch entry is
	/// skipped and the flag is cleared.
	/// </summary>
	private bool NextCameraChangeNeedStop = false;

	/// <summary>
	/// Editor-only preview: in play mode it returns at once, otherwise it outlines the BoxCollider
	/// at the object's position plus the box centre.
	/// </summary>
	public void OnDrawGizmos()
	{
		if (Application.isPlaying)
		{
			return;
		}
		BoxCollider box = base.GetComponent<BoxCollider>();
		Gizmos.DrawWireCube(base.transform.position + box.center, box.size);
	}

	/// <summary>
	/// The Timeline is cached before any coroutine runs, because ExecuteQuene and the delayed
	/// actions all wait on it.
	/// </summary>
	private void Awake()
	{
		if (timeline == null)
		{
			timeline = base.gameObject.GetComponent<Timeline>();
		}
	}

	/// <summary>
	/// Editor context-menu action. The two main lists are sorted by startTime, which ExecuteQuene
	/// needs to compute non-negative gaps; the after-wave list is sorted by ExecuteId instead,
	/// because AfterWaveFinish re-sorts each wave's subset by startTime.
	/// </summary>
	[ContextMenu("按启动事件排序")]
	public void SortExecuteQuene()
	{
		if (executeQuene != null)
		{
			Array.Sort(executeQuene, (ExecuteConfig p1, ExecuteConfig p2) => p1.startTime.CompareTo(p2.startTime));
		}
		if (afterDefenseExecuteQuene != null)
		{
			Array.Sort(afterDefenseExecuteQuene, (ExecuteConfig p1, ExecuteConfig p2) => p1.startTime.CompareTo(p2.startTime));
		}
		if (afterWavaExecuteQuene != null)
		{
			Array.Sort(afterWavaExecuteQuene, (ExecuteConfig p1, ExecuteConfig p2) => p1.ExecuteId.CompareTo(p2.ExecuteId));
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !isTriggered)
		{
			// In level mode, nothing runs after the level is already complete, and isTriggered
			// stays false.
			if (GameControl.Instance != null && GameControl.Instance.isLevelMode && LevelModelManager.Instance != null && LevelModelManager.Instance.isComplete)
			{
				return;
			}
			// With a wave generator, the current mode is saved in preGameMode before the switch to
			// Defense; DoPreGameMode or RoleStandStop later restores it.
			if (monsterGeneratorManager != null)
			{
				Master.preGameMode = Master.gameMode;
				Master.gameMode = GameMode.Defense;
				PlayerControl.Instance.playerAnimCtrl.playIdle((!UseDefenseIdle()) ? 1u : 0u);
			}
			// Started by name so AfterMonsterGenFinish can stop it with
			// StopCoroutine("ExecuteQuene") and start the after-defense list instead.
			StartCoroutine("ExecuteQuene", executeQuene);
			isTriggered = true;
			// col is only assigned in Init; without Init, isTriggered alone blocks repeat entries.
			if (col != null)
			{
				col.enabled = false;
			}
		}
	}

	/// <summary>
	/// Plays entries in array order, waiting the first entry's startTime and then the difference
	/// between neighbours. For example, startTimes 0.5, 2, 2, 3.5 wait 0.5, 1.5, nothing and 1.5. A
	/// null or empty list does nothing.
	/// </summary>
	private IEnumerator ExecuteQuene(ExecuteConfig[] quene)
	{
		if (quene != null && quene.Length != 0)
		{
			playerUpRotAngle = 0;
			yield return timeline.WaitForSeconds(quene[0].startTime);
			Execute(quene[0]);
			for (int i = 1; i < quene.Length; i++)
			{
				// On an unsorted list this difference can be negative, and then the entry runs
				// with no wait.
				delyTime = quene[i].startTime - quene[i - 1].startTime;
				if (delyTime > 0f)
				{
					yield return timeline.WaitForSeconds(delyTime);
				}
				Execute(quene[i]);
			}
			// Only triggers without a generator apply the fire setting here; with a generator,
			// AfterMonsterGenFinish applies it.
			if (monsterGeneratorManager == null && needConfigFireEnable)
			{
				PlayerControl.Instance.EnableBulletEmitter(useFireAfterAll);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Dispatches one entry on its executeType. Each case reads only the config fields it needs,
	/// and any type not listed is ignored.
	/// </summary>
	private void Execute(ExecuteConfig cfg)
	{
		HowinLog.Log("执行:" + cfg.executeType);
		switch (cfg.executeType)
		{
		case ExecuteType.发送游戏中日志:
			AldeniaManager.instance.logSender.SendPageLog(false, "第" + LevelModelManager.Instance.levelID + "关:" + cfg.aniname, cfg.cameraName);
			break;
		case ExecuteType.射击新手引导:
			DoShootTutorial(cfg.shootTutorialStep);
			break;
		case ExecuteType.结束跑酷新手引导:
			TutorialManager.Instance.EndTutorial();
			break;
		case ExecuteType.跑酷新手引导:
			// Jump and FireBall show only the text tip, not the gesture tutorial.
			if (cfg.gesture != Gesture.Jump && cfg.gesture != Gesture.FireBall)
			{
				TutorialManager.Instance.ShowTutorial(cfg.gesture, null);
			}
			TutorialManager.Instance.ShowTutorialTip(LanguageManager.GetString(cfg.tutorialTextString), cfg.tutorialShowTime);
			break;
		case ExecuteType.显示BOSS预警:
			if (LTUIInterface.instance != null)
			{
				LTUIInterface.instance.ShowBossWarning();
			}
			break;
		case ExecuteType.清除人物身后怪物:
			MonsterManager.Instance.ClearMonsterBehindRole(cfg.aniSecondParam);
			break;
		case ExecuteType.开启镜头模糊:
			if (CameraEffects.Instance != null)
			{
				CameraEffects.Instance.OpenCameraBlur(cfg.aniSecondParam, cfg.durationTime, cfg.color);
			}
			break;
		case ExecuteType.关闭镜头模糊:
			if (CameraEffects.Instance != null)
			{
				CameraEffects.Instance.CloseCameraBlur();
			}
			break;
		case ExecuteType.展示大礼包:
			// The gift step pauses the game, the "Monster" clock and the pause button, then spawns
			// the gift object at the player's pose. If there is no UI, or the gift was already
			// taken or is not offered, it arms NextCameraChangeNeedStop instead. With no gift
			// prefab it does nothing.
			if (PlayerControl.Instance.CallAllAtmPrefab != null)
			{
				if (LTUIInterface.instance == null)
				{
					NextCameraChangeNeedStop = true;
					break;
				}
				if (!LTUIInterface.instance.HasGotGameGifts() && LTUIInterface.instance.IsShowGameGifts())
				{
					Master.GameState = GameState.Pause;
					Singleton<Timekeeper>.instance.Clock("Monster").paused = true;
					Master.canPause = false;
					GameObject atmShow = UnityEngine.Object.Instantiate(PlayerControl.Instance.CallAllAtmPrefab);
					atmShow.transform.position = PlayerControl.Instance.playerModelCtrl.trans.position;
					atmShow.transform.forward = PlayerControl.Instance.playerModelCtrl.trans.forward;
				}
				else
				{
					NextCameraChangeNeedStop = true;
				}
			}
			break;
		case ExecuteType.修改路径ID:
			// Switches the current ground's track node and then resets its start node id, in that
			// order.
			GroundManager.Instance.curGround.SetTrackNode(cfg.ID);
			GroundManager.Instance.curGround.ResetStartNodeId();
			break;
		case ExecuteType.相机淡入:
		{
			GameObject fadeObj = new GameObject();
			CameraFadeControl fade = fadeObj.AddComponent<CameraFadeControl>();
			// Each fade gets a fresh GameObject hosting a CameraFadeControl; the fade-out case
			// passes false as the last Init argument instead of true.
			fade.Init(cfg.color, cfg.durationTime, cfg.aniSecondParam, true);
			break;
		}
		case ExecuteType.相机淡出:
		{
			GameObject fadeObj = new GameObject();
			CameraFadeControl fade = fadeObj.AddComponent<CameraFadeControl>();
			fade.Init(cfg.color, cfg.durationTime, cfg.aniSecondParam, false);
			break;
		}
		case ExecuteType.关卡结束:
			// Firing stops first if the player is in shoot mode, and then the level end is
			// reported with the DontShowFinishCG choice.
			if (PlayerControl.Instance.isShootMode)
			{
				PlayerControl.Instance.EnableBulletEmitter(false);
			}
			LevelModelManager.Instance.OnLevelEnd(DontShowFinishCG);
			break;
		// Stop-and-kill: the player switches to Defense, and OnTargetDie restores the saved mode
		// after TargetNum deaths among the comma-separated TargetIDs. For example, "3,5" with
		// TargetNum 2 ends after any two deaths of monsters with id 3 or 5.
		case ExecuteType.停下来消灭特定怪物:
		{
			Master.preGameMode = Master.gameMode;
			Master.gameMode = GameMode.Defense;
			PlayerControl.Instance.playerAnimCtrl.playIdle((!UseDefenseIdle()) ? 1u : 0u);
			PlayerControl.Instance.ResetFireWave();
			TargetNum = cfg.TargetNum;
			curKillNum = 0;
			string[] targetIdStrs = cfg.TargetIDs.Split(',');
			TargetIds = new int[targetIdStrs.Length];
			for (int i = 0; i < TargetIds.Length; i++)
			{
				TargetIds[i] = int.Parse(targetIdStrs[i]);
			}
			// Monsters are woken after wakeMonsterTime on the Timeline, or at once when it is zero
			// or negative.
			if (wakeMonsterTime > 0f)
			{
				timeline.Plan(wakeMonsterTime, delegate
				{
					AwakeMonsters();
				});
			}
			else
			{
				AwakeMonsters();
			}
			break;
		}
		case ExecuteType.发送人物动画事件:
			GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(cfg.aniType, cfg.aniparam, cfg.aniSecondParam));
			// Up-axis turns also add to playerUpRotAngle so free mode can reverse them; for
			// example, +30 and then +15 gives 45, and the free-mode step later sends -45.
			if (cfg.aniType == AnimatorEventType.Up轴转向)
			{
				playerUpRotAngle += cfg.aniparam;
				playerRotSpeed = cfg.aniSecondParam;
			}
			break;
		case ExecuteType.发送其他动画事件:
			GameEventDispatcher.dispatcherEvent(base.transform.gameObject, new OtherAniEvent(cfg.ID, cfg.aniname, cfg.aniSecondParam));
			break;
		case ExecuteType.简单出怪:
			if (simpleCreaterMonster != null)
			{
				simpleCreaterMonster.StartUpdate();
			}
			break;
		case ExecuteType.射击参数变化:
			if (changeShootAttir != null)
			{
				changeShootAttir.StartUpdate();
			}
			break;
		case ExecuteType.镜头切换:
			// Consumes the skip armed by the gift step, so exactly one camera switch is dropped.
			if (NextCameraChangeNeedStop)
			{
				NextCameraChangeNeedStop = false;
				break;
			}
			if (changeCameraAttris == null)
			{
				break;
			}
			// Every camera config whose name matches starts, not just the first, and each gets the
			// hero's original scale.
			for (int j = 0; j < changeCameraAttris.Length; j++)
			{
				if (changeCameraAttris[j].configName.Equals(cfg.cameraName))
				{
					oriHeroScale = PlayerControl.Instance.playerModelCtrl.GetOriHeroScale();
					changeCameraAttris[j].StartUpdate(oriHeroScale);
				}
			}
			break;
		case ExecuteType.恢复摄像机参数:
			CameraFollow.Instance.RestoreCameraAttri();
			break;
		case ExecuteType.复杂出怪:
			// The generator is handed to the attack controller and given both callbacks, so wave
			// and finish events come back into this trigger.
			if (monsterGeneratorManager != null)
			{
				PlayerControl.Instance.attackCtrl.monsterGenManager = monsterGeneratorManager;
				PlayerControl.Instance.attackCtrl.monsterGenManager.Init(AfterMonsterGenFinish, AfterWaveFinish);
			}
			break;
		case ExecuteType.分叉路选择:
			if (roadChooser != null)
			{
				roadChooser.StartUpdate();
			}
			break;
		case ExecuteType.显示坦克:
			wasDriveOnTank = PlayerControl.Instance.playerModelCtrl.driveOnTank;
			PlayerControl.Instance.playerModelCtrl.ShowTank();
			break;
		case ExecuteType.结束后是否用坦克:
			needUsetankAfterAll = true;
			break;
		case ExecuteType.修改人物移动速度:
			PlayerControl.Instance.currentSpeed = cfg.fixPlayerSpeed;
			// The animation run speed is scaled against the start speed; for example, a fixed
			// speed of 12 with a start speed of 8 plays the run at 1.5.
			PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(cfg.fixPlayerSpeed / PlayerControl.Instance.startSpeed);
			break;
		case ExecuteType.启动摄像机展示:
			if (cameraShowPathes != null)
			{
				// pathId is one-based: pathId 1 selects cameraShowPathes[0].
				StartCoroutine("ShowCameraPath", cameraShowPathes[cfg.pathId - 1]);
			}
			break;
		case ExecuteType.结束后是否允许开火:
			needConfigFireEnable = true;
			break;
		case ExecuteType.允许开火:
			PlayerControl.Instance.EnableBulletEmitter(true);
			break;
		case ExecuteType.停止开火:
			PlayerControl.Instance.EnableBulletEmitter(false);
			break;
		case ExecuteType.切换到自由射击:
			ChangeToFreeModel();
			break;
		case ExecuteType.人物反向:
			ChangeToPlayerReverse();
			break;
		case ExecuteType.人物正向:
			break;
		case ExecuteType.反向跑:
			HowinLog.Log("反向跑开始");
			GroundManager.Instance.ReverseMoveDirection(true);
			PlayerControl.Instance.StartRunBack(true);
			break;
		case ExecuteType.正向跑:
			GroundManager.Instance.ReverseMoveDirection(false);
			PlayerControl.Instance.StartRunBack(false);
			break;
		case ExecuteType.慢镜头:
			// The remaining time is stored in a shared field, so any running slow motion is
			// stopped before a new one starts.
			timeScaleTimer = cfg.timeScaleTime;
			isTimeScaled = true;
			StopCoroutine("StartSlowMotion");
			StartCoroutine("StartSlowMotion", cfg.timeScale);
			break;
		case ExecuteType.显示障碍方案:
		{
			Obstacles obstacles = GetComponentInParent<Obstacles>();
			// obstacleID is one-based here as well; a missing parent Obstacles component, an
			// out-of-range index or an empty slot makes this step do nothing.
			int index = cfg.obstacleID - 1;
			if (!(obstacles != null))
			{
				break;
			}
			if (index >= 0 && index < obstacles.obstacle.Length && obstacles.obstacle[index] != null)
			{
				obstacles.obstacle[index].SetActive(true);
				ObstacleGroup group = obstacles.obstacle[index].GetComponent<ObstacleGroup>();
				// The group's obstacles are shown only while a player exists and the level is not
				// complete, but the object is activated either way.
				if (group != null && PlayerControl.Instance != null && Master.GameState != GameState.LevelComplete)
				{
					group.ShowObstacles();
				}
			}
			break;
		}
		case ExecuteType.人物停止:
			Master.preGameMode = Master.gameMode;
			Master.gameMode = GameMode.Defense;
			PlayerControl.Instance.playerAnimCtrl.playIdle((!UseDefenseIdle()) ? 1u : 0u);
			// The player stands in Defense mode for durationTime on the Timeline, then
			// RoleStandStop restores the saved mode; zero or less restores at once.
			if (cfg.durationTime > 0f)
			{
				timeline.Plan(cfg.durationTime, delegate
				{
					RoleStandStop();
				});
			}
			else
			{
				RoleStandStop();
			}
			break;
		case ExecuteType.结束复杂生怪:
			AfterMonsterGenFinish(0f);
			break;
		case ExecuteType.震屏:
			// If either shake value is zero, the camera's default shake is used.
			if (cfg.shakeIntensity == 0f || cfg.shakeTime == 0f)
			{
				CameraFollow.Instance.ShakeCamera();
			}
			else
			{
				CameraFollow.Instance.ShakeCamera(cfg.shakeTime, cfg.shakeIntensity);
			}
			break;
		case ExecuteType.开始跑酷:
			PlayerControl.Instance.isShootMode = false;
			// The animator bool keeps the shoot pose in step with the isShootMode flag; the
			// cross-hair is hidden only when entering run mode.
			PlayerControl.Instance.playerAnimCtrl.animator.SetBool("IsShootMode", false);
			if (ShootCanvas.instance != null)
			{
				ShootCanvas.instance.HideCross();
			}
			break;
		case ExecuteType.开始射击:
			PlayerControl.Instance.isShootMode = true;
			PlayerControl.Instance.playerAnimCtrl.animator.SetBool("IsShootMode", true);
			break;
		case ExecuteType.关闭人物随引导线旋转:
			PlayerControl.Instance.NeedSplineRunRot = false;
			break;
		case ExecuteType.开启人物随引导线旋转:
			PlayerControl.Instance.NeedSplineRunRot = true;
			break;
		case ExecuteType.跟随人物移动:
			// The trigger reparents under the player and sits at its origin, so it travels with
			// the player from then on.
			base.transform.parent = PlayerControl.Instance.trans;
			base.transform.localPosition = Vector3.zero;
			break;
		case ExecuteType.停止射击镜头拉近效果:
			CameraFollow.Instance.stopCameraFocus = true;
			break;
		case ExecuteType.启用射击镜头拉近效果:
			CameraFollow.Instance.stopCameraFocus = false;
			break;
		case ExecuteType.发送怪物状态机事件:
			if (MonsterManager.Instance != null)
			{
				// Every live monster with the configured id receives the named state-machine
				// event.
				for (int k = 0; k < MonsterManager.Instance.monsters.Count; k++)
				{
					if (MonsterManager.Instance.monsters[k].monsterID == cfg.ID)
					{
						MonsterManager.Instance.monsters[k].SendEventByName(cfg.aniname);
					}
				}
			}
			break;
		case ExecuteType.射击不检测无UV路段:
			PlayerControl.Instance.ShootDontCheckNoUV = true;
			break;
		case ExecuteType.射击检测无UV路段:
			PlayerControl.Instance.ShootDontCheckNoUV = false;
			break;
		}
	}

	/// <summary>
	/// Each tutorial step shows at most once per install: a PlayerPrefs flag of 0 means not yet
	/// done, and the matching end callback sets it to 1.
	/// </summary>
	private void DoShootTutorial(ShootTutorialStep step)
	{
		switch (step)
		{
		case ShootTutorialStep.点击屏幕射击:
			if (PlayerPrefs.GetInt("TutorialStep_1", 0) == 0 && GuidUI.Instance != null)
			{
				GuidUI.Instance.Show(UITutorialType.SifPoint, null, default(Vector3), Camera.main, ShootTutorial_TouchFire_End);
			}
			break;
		case ShootTutorialStep.使用神光棒技能:
			if (PlayerPrefs.GetInt("TutorialStep_2", 0) == 0 && GuidUI.Instance != null)
			{
				// Firing is turned off while the skill or weapon guide is shown; the end callback
				// turns it back on only if the player is still in shoot mode.
				PlayerControl.Instance.EnableBulletEmitter(false);
				GuidUI.Instance.Show(UITutorialType.OneBlink, GuidUI.Instance.SkillBtn, default(Vector3), Camera.main, ShootTutorial_Skill_End);
			}
			break;
		case ShootTutorialStep.使用武器技能:
			if (PlayerPrefs.GetInt("TutorialStep_3", 0) == 0 && GuidUI.Instance != null)
			{
				PlayerControl.Instance.EnableBulletEmitter(false);
				SkillManager.Instance.needShowWeapon = true;
				GuidUI.Instance.Show(UITutorialType.OneBlink, GuidUI.Instance.WeaponBtn, default(Vector3), Camera.main, ShootTutorial_Weapon_End);
			}
			break;
		}
	}

	public void ShootTutorial_TouchFire_End()
	{
		PlayerPrefs.SetInt("TutorialStep_1", 1);
	}

	public void ShootTutorial_Skill_End()
	{
		if (PlayerControl.Instance.isShootMode)
		{
			PlayerControl.Instance.EnableBulletEmitter(true);
		}
		PlayerPrefs.SetInt("TutorialStep_2", 1);
	}

	public void ShootTutorial_Weapon_End()
	{
		if (PlayerControl.Instance.isShootMode)
		{
			PlayerControl.Instance.EnableBulletEmitter(true);
		}
		PlayerPrefs.SetInt("TutorialStep_3", 1);
	}

	/// <summary>
	/// Eases Time.timeScale to targetScale, holds it for the configured real time, then eases back
	/// to 1. Pausing is blocked throughout, and nothing advances unless the game state is Running.
	/// </summary>
	private IEnumerator StartSlowMotion(float targetScale)
	{
		Master.canPause = false;
		float clockTimeScale = timeScaleTimer;
		float startTimeScale = Time.timeScale;
		while (timeScaleTimer > 0f)
		{
			if (Master.GameState == GameState.Running)
			{
				// Dividing by timeScale turns scaled delta into real elapsed time, so the hold
				// lasts timeScaleTime real seconds whatever the scale.
				timePass = Time.deltaTime * (1f / Time.timeScale);
				timeScaleTimer -= timePass;
				// The factor doubles elapsed time and Lerp clamps it, so the target is reached
				// after half a real second. For example, with a start of 1 and a target of 0.2,
				// 0.25 s in gives 0.6.
				Time.timeScale = Mathf.Lerp(startTimeScale, targetScale, (clockTimeScale - timeScaleTimer) * 2f);
			}
			yield return 1;
		}
		// The timer is reused as an elapsed counter for the return ramp, which again takes about
		// half a real second.
		timeScaleTimer = 0f;
		startTimeScale = Time.timeScale;
		// The ramp stops once the scale is within 0.05 of 1, then the scale is set to exactly 1
		// and pausing is allowed again.
		while (1f - Time.timeScale > 0.05f)
		{
			if (Master.GameState == GameState.Running)
			{
				timePass = Time.deltaTime * (1f / Time.timeScale);
				timeScaleTimer += timePass;
				Time.timeScale = Mathf.Lerp(startTimeScale, 1f, timeScaleTimer * 2f);
			}
			yield return 1;
		}
		isTimeScaled = false;
		Time.timeScale = 1f;
		Master.canPause = true;
		yield return null;
	}

	/// <summary>
	/// Returns false, so every playIdle call that uses it passes 1.
	/// </summary>
	private bool UseDefenseIdle()
	{
		return false;
	}

	private void ChangeToPlayerReverse()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.人物反向, 0));
	}

	/// <summary>
	/// Restores the mode saved before the stop; a reversed ground gets the idle animation instead
	/// of the run.
	/// </summary>
	private void RoleStandStop()
	{
		Master.gameMode = Master.preGameMode;
		if (GroundManager.Instance.isReverse)
		{
			PlayerControl.Instance.playerModelCtrl.playIdleAni(1);
		}
		else
		{
			PlayerControl.Instance.playerModelCtrl.PlayRunAni();
		}
	}

	/// <summary>
	/// Flies the camera along one path object's MonsterMovePathConfig, then returns it to where it
	/// started. The spline-camera type is handed to CameraFollow instead of being driven here.
	/// </summary>
	private IEnumerator ShowCameraPath(Transform path)
	{
		MonsterMovePathConfig config = path.GetComponent<MonsterMovePathConfig>();
		Vector3 originalCameraPos = CameraFollow.Instance.tr.position;
		Quaternion originalCameraRot = CameraFollow.Instance.tr.rotation;
		// For types other than the spline camera, follow is switched off and the camera travels to
		// the path start at 8 units per second, turning at 8 degrees per second toward a rotation
		// fixed once at the start, until it is within 0.5 units.
		if (config.type != ObstacleMoveType.主相机曲线移动)
		{
			Master.preGameMode = Master.gameMode;
			Master.gameMode = GameMode.PassCGing;
			CameraFollow.Instance.Enable = false;
			Quaternion dircamLookAt = Quaternion.LookRotation(path.position - CameraFollow.Instance.transform.position);
			while ((CameraFollow.Instance.transform.position - path.position).magnitude > 0.5f)
			{
				CameraFollow.Instance.transform.position = Vector3.MoveTowards(CameraFollow.Instance.transform.position, path.position, Time.deltaTime * 8f);
				CameraFollow.Instance.transform.rotation = Quaternion.RotateTowards(CameraFollow.Instance.transform.rotation, dircamLookAt, Time.deltaTime * 8f);
				yield return 1;
			}
			CameraFollow.Instance.transform.position = path.position;
		}
		Transform cameraTrans = CameraFollow.Instance.transform;
		// A temporary ObstacleMoveComponent on the camera reuses the obstacle movers; every
		// attribute is cleared first, and only the one matching config.type is filled.
		ObstacleMoveComponent obsMoveCmp = CameraFollow.Instance.gameObject.AddComponent<ObstacleMoveComponent>();
		obsMoveCmp.type = config.type;
		obsMoveCmp.waveObstacleAttribute = null;
		obsMoveCmp.move2TargetAttribute = null;
		obsMoveCmp.splineObstacleAttribute = null;
		obsMoveCmp.moveObstacleAttribute = null;
		obsMoveCmp.circleAttribute = null;
		obsMoveCmp.splineCameraAttribute = null;
		if (config.waveObstacleAttribute != null && config.type == ObstacleMoveType.原地漂浮)
		{
			obsMoveCmp.waveObstacleAttribute = new WaveObstacleAttribute();
			obsMoveCmp.waveObstacleAttribute.SetData(config.waveObstacleAttribute);
			obsMoveCmp.waveObstacleAttribute.Init(cameraTrans, cameraTrans);
		}
		SplineObstacleInterpolator splineTempCmp = null;
		if (config.splineObstacleAttribute != null && config.type == ObstacleMoveType.曲线移动)
		{
			obsMoveCmp.splineObstacleAttribute = new SplineObstacleAttribute();
			obsMoveCmp.splineObstacleAttribute.SetData(config.splineObstacleAttribute);
			// A spline interpolator is added only if the camera lacks one, and only that added one
			// is destroyed at the end.
			if (CameraFollow.Instance.GetComponent<SplineObstacleInterpolator>() == null)
			{
				splineTempCmp = CameraFollow.Instance.gameObject.AddComponent<SplineObstacleInterpolator>();
			}
			obsMoveCmp.splineObstacleAttribute.Init(cameraTrans, cameraTrans);
		}
		if (config.lineMoveObstacleAttribute != null && config.type == ObstacleMoveType.折线移动)
		{
			obsMoveCmp.lineMoveObstacleAttribute = new LineMoveObstacleAttribute();
			obsMoveCmp.lineMoveObstacleAttribute.SetData(config.lineMoveObstacleAttribute);
			obsMoveCmp.lineMoveObstacleAttribute.Init(cameraTrans, cameraTrans);
		}
		if (config.move2TargetAttribute != null && config.type == ObstacleMoveType.向目标移动)
		{
			obsMoveCmp.move2TargetAttribute = new MoveToTargetAttribute();
			obsMoveCmp.move2TargetAttribute.SetData(config.move2TargetAttribute);
			obsMoveCmp.move2TargetAttribute.Init(cameraTrans, cameraTrans);
		}
		if (config.moveObstacleAttribute != null && config.type == ObstacleMoveType.两点移动)
		{
			obsMoveCmp.moveObstacleAttribute = new MoveObstacleAttribute();
			obsMoveCmp.moveObstacleAttribute.Self = cameraTrans;
			obsMoveCmp.moveObstacleAttribute.child = cameraTrans;
			obsMoveCmp.moveObstacleAttribute.SetData(config.moveObstacleAttribute);
			obsMoveCmp.moveObstacleAttribute.Init(cameraTrans, cameraTrans);
		}
		if (config.circleAttribute != null && config.type == ObstacleMoveType.圆形移动)
		{
			obsMoveCmp.circleAttribute = new CircleAttribute();
			obsMoveCmp.circleAttribute.Self = cameraTrans;
			obsMoveCmp.circleAttribute.child = cameraTrans;
			obsMoveCmp.circleAttribute.SetData(config.circleAttribute);
			obsMoveCmp.circleAttribute.Init(cameraTrans, cameraTrans);
		}
		if (config.splineCameraAttribute != null && config.type == ObstacleMoveType.主相机曲线移动)
		{
			obsMoveCmp.splineCameraAttribute = new SplineCameraAttribute();
			obsMoveCmp.splineCameraAttribute.SetData(config.splineCameraAttribute);
			obsMoveCmp.splineCameraAttribute.Init(CameraFollow.Instance.tr);
			CameraFollow.Instance.cameraSplineEvt = obsMoveCmp.splineCameraAttribute.UpdateSpline;
			// The spline update now runs through CameraFollow's callback, so the temporary
			// component is removed; stopping this coroutine by name and yielding ends this run
			// here.
			UnityEngine.Object.DestroyImmediate(obsMoveCmp);
			StopCoroutine("ShowCameraPath");
			yield return null;
		}
		obsMoveCmp.enabled = true;
		while (!obsMoveCmp.isMoveEnd)
		{
			// The mover is stepped once per frame with a fixed factor of 1 until it reports the
			// end of its move.
			obsMoveCmp.UpdateMove(1f);
			yield return 1;
		}
		// The camera returns to its saved pose at the same 8 units and 8 degrees per second,
		// stopping within 0.5 units before follow is switched back on.
		while ((CameraFollow.Instance.tr.position - originalCameraPos).magnitude > 0.5f)
		{
			CameraFollow.Instance.tr.position = Vector3.MoveTowards(CameraFollow.Instance.tr.position, originalCameraPos, Time.deltaTime * 8f);
			CameraFollow.Instance.tr.rotation = Quaternion.RotateTowards(CameraFollow.Instance.tr.rotation, originalCameraRot, Time.deltaTime * 8f);
			yield return 1;
		}
		CameraFollow.Instance.Enable = true;
		UnityEngine.Object.DestroyImmediate(obsMoveCmp);
		if (splineTempCmp != null)
		{
			UnityEngine.Object.DestroyImmediate(splineTempCmp);
		}
		// The saved mode is restored one scaled second after the camera is released.
		yield return new WaitForSeconds(1f);
		Master.gameMode = Master.preGameMode;
		yield return null;
	}

	private void AwakeMonsters()
	{
		GameEventDispatcher.dispatcherEvent(base.transform.gameObject, new MonsterAwakeEvent());
	}

	/// <summary>
	/// Counts deaths that match TargetIds. An obstacle component's id is checked first, otherwise
	/// the monster controller's id; deaths with neither are ignored.
	/// </summary>
	private void OnTargetDie(object sender, GameEvent evt)
	{
		if (TargetNum == 0)
		{
			return;
		}
		MonsterDieEvent monsterDieEvent = evt as MonsterDieEvent;
		if (monsterDieEvent.obstacleComp != null)
		{
			for (int i = 0; i < TargetIds.Length; i++)
			{
				if (TargetIds[i] != monsterDieEvent.obstacleComp.obstacleID)
				{
					continue;
				}
				// Each matching list entry adds one, so an id listed twice counts twice for one
				// death.
				curKillNum++;
				// The restore fires only when the count equals TargetNum exactly, so further
				// deaths do not restore the mode again; running animation resumes only for the two
				// run modes.
				if (curKillNum == TargetNum)
				{
					Master.gameMode = Master.preGameMode;
					if (Master.gameMode == GameMode.SplineRun || Master.gameMode == GameMode.NormalRun)
					{
						PlayerControl.Instance.playerModelCtrl.PlayRunAni();
					}
					break;
				}
			}
		}
		else
		{
			if (!(monsterDieEvent.monsterCtrl != null))
			{
				return;
			}
			for (int j = 0; j < TargetIds.Length; j++)
			{
				if (TargetIds[j] != monsterDieEvent.monsterCtrl.monsterID)
				{
					continue;
				}
				curKillNum++;
				if (curKillNum == TargetNum)
				{
					Master.gameMode = Master.preGameMode;
					if (Master.gameMode == GameMode.SplineRun || Master.gameMode == GameMode.NormalRun)
					{
						PlayerControl.Instance.playerModelCtrl.PlayRunAni();
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Death events are received only while the component is enabled; OnDisable removes the same
	/// handler.
	/// </summary>
	private void OnEnable()
	{
		GameEventDispatcher.addListener("MONSTER_DIE_EVENT", OnTargetDie);
	}

	private void OnDisable()
	{
		GameEventDispatcher.removeListener("MONSTER_DIE_EVENT", OnTargetDie);
	}

	/// <summary>
	/// Generator finish callback: applies the fire setting, restores the saved mode now or after
	/// delyTime on the Timeline, and replaces the main list with the after-defense list.
	/// </summary>
	public void AfterMonsterGenFinish(float delyTime)
	{
		if (needConfigFireEnable)
		{
			PlayerControl.Instance.EnableBulletEmitter(useFireAfterAll);
		}
		if (delyTime > 0f)
		{
			timeline.Plan(delyTime, delegate
			{
				DoPreGameMode();
			});
		}
		else
		{
			DoPreGameMode();
		}
		// Stopping by name first ensures the main list does not keep running alongside the
		// after-defense list.
		StopCoroutine("ExecuteQuene");
		StartCoroutine("ExecuteQuene", afterDefenseExecuteQuene);
	}

	/// <summary>
	/// Per-wave callback. It returns true when there is nothing to do or when a wave list was
	/// started, and false while another wave list is still playing.
	/// </summary>
	public bool AfterWaveFinish(int waveID)
	{
		if (afterWavaExecuteQuene == null)
		{
			return true;
		}
		if (isExecuteWaveQueneing)
		{
			return false;
		}
		// Two passes: the first counts this wave's entries and the second fills the array from the
		// back. For example, matches at indices 1 and 4 fill slots 1 and 0.
		int count = 0;
		for (int i = 0; i < afterWavaExecuteQuene.Length; i++)
		{
			if (afterWavaExecuteQuene[i].waveId == waveID)
			{
				HowinLog.Log("wave FINNISH" + waveID);
				count++;
			}
		}
		curWaveExecute = new ExecuteConfig[count];
		for (int j = 0; j < afterWavaExecuteQuene.Length; j++)
		{
			if (afterWavaExecuteQuene[j].waveId == waveID)
			{
				count--;
				curWaveExecute[count] = afterWavaExecuteQuene[j];
			}
		}
		// The subset is sorted by startTime because ExecuteWaveQuene waits on the differences
		// between neighbours.
		Array.Sort(curWaveExecute, (ExecuteConfig p1, ExecuteConfig p2) => p1.startTime.CompareTo(p2.startTime));
		StopCoroutine("ExecuteWaveQuene");
		StartCoroutine("ExecuteWaveQuene", curWaveExecute);
		return true;
	}

	/// <summary>
	/// Same timing as ExecuteQuene, but it marks isExecuteWaveQueneing for its duration; an empty
	/// list leaves the flag unchanged.
	/// </summary>
	private IEnumerator ExecuteWaveQuene(ExecuteConfig[] quene)
	{
		if (quene != null && quene.Length != 0)
		{
			isExecuteWaveQueneing = true;
			yield return timeline.WaitForSeconds(quene[0].startTime);
			Execute(quene[0]);
			for (int i = 1; i < quene.Length; i++)
			{
				float delyTime = quene[i].startTime - quene[i - 1].startTime;
				if (delyTime > 0f)
				{
					yield return timeline.WaitForSeconds(delyTime);
				}
				Execute(quene[i]);
			}
			isExecuteWaveQueneing = false;
			yield return null;
		}
	}

	/// <summary>
	/// Leaves the scripted stance: retracts the stand, reverses the accumulated up-axis turn,
	/// settles the tank and fire state, and resets shooting for free play.
	/// </summary>
	private void ChangeToFreeModel()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.收起支架, 0));
		if (playerUpRotAngle != 0)
		{
			GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Up轴转向, -playerUpRotAngle, playerRotSpeed));
		}
		// The tank is hidden only if the player was not already on one before the show-tank step
		// and no after-all tank choice was configured; otherwise useTankAfterAll decides.
		if (!wasDriveOnTank && !needUsetankAfterAll)
		{
			PlayerControl.Instance.playerModelCtrl.HideTank();
		}
		if (needUsetankAfterAll)
		{
			if (useTankAfterAll)
			{
				PlayerControl.Instance.playerModelCtrl.ShowTank();
			}
			else
			{
				PlayerControl.Instance.playerModelCtrl.HideTank();
			}
		}
		if (needConfigFireEnable)
		{
			PlayerControl.Instance.EnableBulletEmitter(useFireAfterAll);
		}
		if (Master.gameMode == GameMode.SplineRun || Master.gameMode == GameMode.NormalRun)
		{
			PlayerControl.Instance.playerModelCtrl.PlayRunAni();
		}
		PlayerControl.Instance.ResetShootType();
		PlayerControl.Instance.UseTempBullet();
		PlayerControl.Instance.ShowShadow();
	}

	/// <summary>
	/// Restores the saved mode; in a run mode, a reversed ground plays idle instead of the run
	/// animation.
	/// </summary>
	private void DoPreGameMode()
	{
		Master.gameMode = Master.preGameMode;
		if (Master.gameMode == GameMode.SplineRun || Master.gameMode == GameMode.NormalRun)
		{
			if (GroundManager.Instance.isReverse)
			{
				PlayerControl.Instance.playerAnimCtrl.playIdle(1u);
			}
			else
			{
				PlayerControl.Instance.playerModelCtrl.PlayRunAni();
			}
		}
	}

	/// <summary>
	/// Rebuilds the trigger from saved data: the transform, flags and queues first, then path
	/// objects, then the helper components are added or removed to match the flags, and only then
	/// is their data loaded.
	/// </summary>
	public void DeSerialize(ObstacleTriggerInfo obstacleTriggerInfo)
	{
		containerId = obstacleTriggerInfo.containerId;
		transform.localPosition = obstacleTriggerInfo.localPosition;
		transform.localRotation = obstacleTriggerInfo.localRotation;
		transform.localScale = obstacleTriggerInfo.localScale;
		useTankAfterAll = obstacleTriggerInfo.useTankAfterAll;
		useFireAfterAll = obstacleTriggerInfo.useFireAfterAll;
		wakeMonsterTime = obstacleTriggerInfo.wakeMonsterTime;
		executeQuene = obstacleTriggerInfo.executeQuene;
		DontShowFinishCG = obstacleTriggerInfo.DontShowFinishCG;
		afterDefenseExecuteQuene = obstacleTriggerInfo.afterDefenseExecuteQuene;
		afterWavaExecuteQuene = obstacleTriggerInfo.afterWaveDefenseExecuteQuene;
		// Each saved path becomes a child object with a MonsterMovePathConfig, keyed by name;
		// Dictionary.Add throws on a repeated name.
		movePathTransList = new Dictionary<string, Transform>();
		if (obstacleTriggerInfo.movePathInfos != null && obstacleTriggerInfo.movePathInfos.Length > 0)
		{
			for (int i = 0; i < obstacleTriggerInfo.movePathInfos.Length; i++)
			{
				GameObject pointObj = new GameObject();
				pointObj.name = obstacleTriggerInfo.movePathInfos[i].createPointName;
				pointObj.transform.parent = transform;
				pointObj.transform.localPosition = obstacleTriggerInfo.movePathInfos[i].localCreatePos;
				pointObj.transform.localEulerAngles = obstacleTriggerInfo.movePathInfos[i].localCreateRot;
				MonsterMovePathConfig monsterMovePathConfig = pointObj.AddComponent<MonsterMovePathConfig>();
				monsterMovePathConfig.type = (ObstacleMoveType)obstacleTriggerInfo.movePathInfos[i].MoveType;
				monsterMovePathConfig.DeSerialize(obstacleTriggerInfo.movePathInfos[i]);
				movePathTransList.Add(pointObj.name, pointObj.transform);
			}
		}
		if (obstacleTriggerInfo.camPathNames != null && obstacleTriggerInfo.camPathNames.Length > 0)
		{
			// Camera paths are resolved by name from the objects just built, so a name with no
			// path object throws KeyNotFoundException.
			cameraShowPathes = new Transform[obstacleTriggerInfo.camPathNames.Length];
			for (int j = 0; j < obstacleTriggerInfo.camPathNames.Length; j++)
			{
				cameraShowPathes[j] = movePathTransList[obstacleTriggerInfo.camPathNames[j]];
			}
		}
		if (obstacleTriggerInfo.useSimpleMonsterGenerator)
		{
			if (simpleCreaterMonster == null)
			{
				simpleCreaterMonster = base.transform.gameObject.AddComponent<SimpleCreateMonster>();
			}
		}
		else
		{
			simpleCreaterMonster = null;
			if (base.transform.gameObject.GetComponent<SimpleCreateMonster>() != null)
			{
				UnityEngine.Object.DestroyImmediate(base.transform.gameObject.GetComponent<SimpleCreateMonster>());
			}
		}
		if (obstacleTriggerInfo.useMonsterGeneratorManager)
		{
			if (monsterGeneratorManager == null)
			{
				monsterGeneratorManager = base.transform.gameObject.AddComponent<MonsterGeneratorManager>();
			}
		}
		else
		{
			monsterGeneratorManager = null;
			if (base.transform.gameObject.GetComponent<MonsterGeneratorManager>() != null)
			{
				UnityEngine.Object.DestroyImmediate(base.transform.gameObject.GetComponent<MonsterGeneratorManager>());
			}
		}
		// Camera configs are plain objects built from the saved entries, and the data is loaded
		// into them again further down.
		if (obstacleTriggerInfo.useChangeCameraAttri)
		{
			changeCameraAttris = new ChangeCameraAttri[obstacleTriggerInfo.changeCameraAttris.Length];
			for (int k = 0; k < obstacleTriggerInfo.changeCameraAttris.Length; k++)
			{
				changeCameraAttris[k] = new ChangeCameraAttri(obstacleTriggerInfo.changeCameraAttris[k]);
			}
		}
		else
		{
			changeCameraAttris = null;
		}
		if (obstacleTriggerInfo.useChangeShootAttri)
		{
			if (changeShootAttir == null)
			{
				changeShootAttir = base.transform.gameObject.AddComponent<ChangeShootAttri>();
			}
		}
		else
		{
			changeShootAttir = null;
			if (base.transform.gameObject.GetComponent<ChangeShootAttri>() != null)
			{
				UnityEngine.Object.DestroyImmediate(base.transform.gameObject.GetComponent<ChangeShootAttri>());
			}
		}
		if (obstacleTriggerInfo.useRoadChooser)
		{
			if (roadChooser == null)
			{
				roadChooser = base.transform.gameObject.AddComponent<RoadChooser>();
			}
		}
		else
		{
			roadChooser = null;
			if (base.transform.gameObject.GetComponent<RoadChooser>() != null)
			{
				UnityEngine.Object.DestroyImmediate(base.transform.gameObject.GetComponent<RoadChooser>());
			}
		}
		if (simpleCreaterMonster != null)
		{
			simpleCreaterMonster.DeSerialize(obstacleTriggerInfo.smgInfos);
		}
		if (changeCameraAttris != null)
		{
			for (int l = 0; l < obstacleTriggerInfo.changeCameraAttris.Length; l++)
			{
				changeCameraAttris[l].DeSerialize(obstacleTriggerInfo.changeCameraAttris[l]);
			}
		}
		if (changeShootAttir != null)
		{
			changeShootAttir.DeSerialize(obstacleTriggerInfo);
		}
		if (monsterGeneratorManager != null)
		{
			// The finish delay is set before the generator loads its wave configs.
			monsterGeneratorManager.finishDelyTime = obstacleTriggerInfo.finishDelyTime;
			monsterGeneratorManager.DeSerialize(obstacleTriggerInfo.mgCfgs);
		}
		if (roadChooser != null)
		{
			roadChooser.DeSerialize(obstacleTriggerInfo);
		}
		// Runs a full garbage collection after the loading work.
		GC.Collect();
	}

	/// <summary>
	/// Resets the wave-list flag and re-enables and caches the collider. isTriggered is not reset
	/// here.
	/// </summary>
	public void Init()
	{
		if (simpleCreaterMonster != null)
		{
			simpleCreaterMonster.Init();
		}
		isExecuteWaveQueneing = false;
		col = GetComponent<Collider>();
		if (col != null)
		{
			col.enabled = true;
		}
	}

	/// <summary>
	/// Counterpart of DeSerialize's path loading: it saves every MonsterMovePathConfig on this
	/// object and its children with name, local pose, type and data. With no configs it returns an
	/// empty array.
	/// </summary>
	public BaseMovePathInfo[] GetAllMovePathInfos()
	{
		MonsterMovePathConfig[] pathConfigs = base.transform.GetComponentsInChildren<MonsterMovePathConfig>();
		if (pathConfigs != null)
		{
			BaseMovePathInfo[] infos = new BaseMovePathInfo[pathConfigs.Length];
			for (int i = 0; i < infos.Length; i++)
			{
				infos[i] = new BaseMovePathInfo();
				infos[i].createPointName = pathConfigs[i].name;
				infos[i].localCreatePos = pathConfigs[i].gameObject.transform.localPosition;
				infos[i].localCreateRot = pathConfigs[i].gameObject.transform.localEulerAngles;
				infos[i].needDestroyWhenMoveEnd = pathConfigs[i].needDestroyWhenMoveEnd;
				infos[i].MoveType = (int)pathConfigs[i].type;
				infos[i].Serialize(pathConfigs[i]);
			}
			return infos;
		}
		return null;
	}
}
