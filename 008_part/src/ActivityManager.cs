/*
 * Runs the NPC game mode. Initialize reads the configured activity and mode, Update drives
 * NPCManager while the game is running, and catching an NPC ends the level through a timed finish
 * sequence that pauses play and reports the score.
 */
using System.Collections;
using UnityEngine;

public class ActivityManager : MonoBehaviour
{
	private static ActivityManager instance;

	public ActivityType activityType;

	public GameModel gameModel;

	public static ActivityManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (ActivityManager)Object.FindObjectOfType(typeof(ActivityManager));
			}
			return instance;
		}
	}

	public void Initialize()
	{
		activityType = (ActivityType)GameDataManager.getVali(G_DataType.ActivityType, false);
		gameModel = (GameModel)GameDataManager.getVali(G_DataType.GameModel, false);
		if (gameModel == GameModel.NPC)
		{
			NPCManager.Instance.Init();
		}
		else
		{
			// Any other mode disables this component, so Update never calls NPCManager.
			base.enabled = false;
		}
	}

	public void Update()
	{
		if (Master.GameState == GameState.Running)
		{
			NPCManager.Instance.ActivityLogic();
		}
	}

	private IEnumerator ShowGameFinishDelay()
	{
		PlayerControl.Instance.character.isInvicinble = true;
		// Leaving Running here stops Update from driving NPC logic during the finish sequence.
		Master.GameState = GameState.LevelComplete;
		if (null != UIManager.instance)
		{
			UIManager.instance.HidePanel(PanelNames.GameRun, false);
		}
		yield return new WaitForSeconds(1f);
		PlayerControl.Instance.characterState.speed *= 0.5f;
		CameraFollow.Instance.OnMissionComplete();
		Master.GameState = GameState.Pause;
		if (null != PlayerControl.Instance)
		{
			// Random.Range with ints excludes the upper bound, so the success variant is 1 or 2.
			GameEventDispatcher.dispatcherEvent(PlayerControl.Instance, new AnimatorEvent(AnimatorEventType.Mission_Success, Random.Range(1, 3), 0f));
		}
		yield return new WaitForSeconds(2f);
		if (null != LTUIInterface.instance)
		{
			LTUIInterface.instance.OnGameEnd(true, (int)DynamicData.RunScore);
		}
	}

	public void OnLevelComplete()
	{
		// The coroutine is started by its method name, so renaming ShowGameFinishDelay breaks this
		// call.
		StartCoroutine("ShowGameFinishDelay");
	}

	public bool IsGameMode(GameModel model)
	{
		return gameModel == model;
	}

	public void PlayerCatchNPC(int npcID)
	{
		OnLevelComplete();
	}
}
