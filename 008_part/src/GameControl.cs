/*
 * Boots a run scene as a chain of callbacks. Start sets the start state, resets game data, item
 * drops and skills, and sets up level mode or activities plus the tutorial before asking for
 * assets. Asset loading leads to spawn setup, then to ground setup and the player container, then
 * to run speed setup and StartCG. StartGame sets the running state and normal-run mode and allows
 * pausing.
 */
using UnityEngine;

public class GameControl : MonoBehaviour 
{
	public int 				FrameRate = 30;
						public bool				isLevelMode = false;
						public float			PlayerMoveSpeed;
						private DefenseTrigger	defenseTrigger = null;

	private static GameControl 		instance;

	void Awake() {}

	void Start() 
	{
		Master.SetState(GameState.Start);
		GameDataManager.Initialize();
		GameDataManager.ResetInGame();
		ItemDropMgr.LevelInit();
		SkillManager.Instance.Initialize();
		// Level mode and activities are exclusive, and activities start only when an
		// ActivityManager exists.
		if( isLevelMode )
			InitLevelMode();
		else if( ActivityManager.Instance != null )
			ActivityManager.Instance.Initialize();
		TutorialManager.Instance.Initialize();
		AssetManager.Instance.LoadAsset(OnAssetLoaded);
	}

	void InitLevelMode()
	{
		LevelModelManager.Instance.Initialize();
		GroundManager.Instance.InitLevelModel(LevelModelManager.Instance.levelID);
	}

	void OnAssetLoaded()
	{
		HowinLog.Log("OnAssetLoaded");
		SpawnManager.Instance.Initialize(OnSpawnLoaded);
	}
	
	void OnSpawnLoaded()
	{
		Debug.Log ("1111");
		HowinLog.Log ("OnSpawnLoaded");
		GroundManager.Instance.Initialize ();

		Debug.Log ("222");
		PlayerControl.Instance.playerContainer.Init (OnPlayerCreated);
		Debug.Log ("33");
	}

	void OnPlayerCreated()
	{
		// The run animation speed is the ratio of current to start speed, so 30 over 20 plays it
		// at 1.5 times.
		PlayerControl.Instance.playerAnimCtrl.SetRunSpeed( PlayerControl.Instance.currentSpeed / PlayerControl.Instance.startSpeed  );
		StartCG ();
	}

	void StartCG()
	{
	    // When the scene has no StartCGCtrl, the run starts here at once and the loading panel is
	    // hidden; otherwise StartGame is not called here.
	    StartCGCtrl cgCtrl = UnityEngine.Object.FindObjectOfType<StartCGCtrl> ();
		if (cgCtrl != null) {
			cgCtrl.StartCG ();
		} else {
			StartGame ();
			if(UIManager.instance != null)
				UIManager.instance.HidePanel(PanelNames.LoadGameScene, true);
		}

		if(MusicManager.instance != null)
			MusicManager.instance.PlayBGM1();
		DevieceLogManager.instance.SendStartGameStep();
	}

	public void StartGame()
	{
		Master.SetState(GameState.Running);
		Master.SetGameMode(GameMode.NormalRun);
		Master.canPause = true;
	}

	void StartDefense()
	{
		defenseTrigger = GameObject.Find("MonsterCreater").GetComponent<DefenseTrigger>();
		if( defenseTrigger != null )
			defenseTrigger.InitDefense();
	}

	/// <summary>
	/// Finds the scene's GameControl on first access and caches it in the static field.
	/// </summary>
	public static GameControl Instance
	{
		get
		{
			if( instance == null )
				instance = FindObjectOfType<GameControl>();
			return instance;
		}
	}
}
