/*
 * Controls the NPC the player chases. Init sets up its model controller and road checker. Update
 * moves it only while it stays within 100 world-z units ahead of the player and checks obstacles
 * each frame. UpdateLate marks it caught once the player passes it in its local space, notifies
 * the manager and game data, and reports the gap to the UI. Animation callbacks are forwarded as
 * AnimatorEvent dispatches.
 */
using UnityEngine;

[RequireComponent(typeof(NPCRoadChecker))]
public class NPCControl : CharacterControl
{
	private NPCRoadChecker roadChecker = null;
	private PlayerModelController npcModelCtrl;
	public GameObject npcModel;
	/// <summary>
	/// NPC模型Id
	/// </summary>
	[HideInInspector]
	public int npcModelId = 0;

	private bool isCatch = false;
	private float dis2Player;

	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		base.Init();

		isCatch = false;
		//关联玩家控制器
		if (npcModel != null) npcModelCtrl = npcModel.GetComponent<PlayerModelController>();
		if (npcModelCtrl != null) npcModelCtrl.Init(this,true);
        //创建路面检测
        roadChecker = GetComponent<NPCRoadChecker>();
		// The checker needs its controller reference before its own Init runs.
		roadChecker.npcCtrl = this;
		roadChecker.Init();
		HowinLog.Log("NpcControl is Init.");
    }

	/// <summary>
	/// 创建NPC模型
	/// </summary>
	private void createNpcModel()
    {
        //根据当前模型Id创建模型
        npcModel = Instantiate(Resources.Load("Npc/Npc_"+(npcModelId+1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        // The model is attached under this object with its local transform zeroed, after loading
        // path "Npc/Npc_" + (npcModelId + 1), e.g. id 0 loads Npc_1.
        npcModel.transform.parent = transform;
        npcModel.transform.localPosition = Vector3.zero;
        npcModel.transform.localRotation = Quaternion.identity;
        npcModelCtrl = npcModel.GetComponent<PlayerModelController>();
        if (npcModelCtrl != null) npcModelCtrl.Init(this,false);
        Resources.UnloadUnusedAssets();
    }
    
	public override void UpdateLate()
	{
		if (Master.GameState == GameState.Running)
		{
			if (characterState != null)
			{
				characterState.UpdateLate();
			}
			if (!isCatch)
			{
				// Player position in NPC local space; positive z means the player is ahead of the
				// NPC's forward, e.g. NPC facing +z at z 50 with the player at 52 gives 2.
				dis2Player = trans.InverseTransformPoint(PlayerControl.Instance.trans.position).z;
				if (dis2Player > 0)
				{
					// Catch is reported once; only Init clears the flag.
					isCatch = true;
					NPCManager.Instance.CatchByPlayer();
                    GameDataManager.setVal(G_DataType.CATCH_NPC, 1);
				}
			}
			// Shows the gap as a positive number while behind, e.g. dis2Player -30 shows 30; after
			// the catch the last value keeps being sent.
			if (LTUIInterface.instance != null)
				LTUIInterface.instance.SetEnemyPosition((int)(-dis2Player));
		}
	}

    /// <summary>
    /// 是否被玩家追上
    /// </summary>
    /// <returns></returns>
    public bool IsCatch
    {
        get
        {
            return isCatch;
        }
    }

	/// <summary>
	/// 逻辑更新
	/// </summary>
	public void Update()
	{
		if (Master.IsGameRun)
		{
			// Compares world z, so the NPC stops advancing when it is 100 or more units ahead of
			// the player and waits to be closed in on.
			if (characterState != null && trans.position.z < PlayerControl.Instance.trans.position.z + 100)
			{
				characterState.Move();
			}

			//阻挡检测
            roadChecker.checkRoadObstacle();
		}
	}

	/// <summary>
	/// 处理滑动输入
	/// </summary>
	/// <param name="swipeDir"></param>
	public void HandleControl(SwipeDir swipeDir)
	{
		if (characterState != null)
		{
			characterState.HandleSwipe(swipeDir);
		}
	}
	#region Animation Event Interface
	/// <summary>
	/// 播放跳起动画
	/// </summary>
	public override void OnJump()
    {
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Jump)); 
    }

	public override void OnRoll()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Roll)); 
	}

	public override void OnTurnLeft(bool isTurnBack)
	{
		// isTurnBack is passed as 1 or 0.
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Left, (isTurnBack ? 1 : 0))); 
	}

	public override void OnTurnRight(bool isTurnBack)
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Turn_Right, (isTurnBack ? 1 : 0))); 
	}

	public override void OnBounceJump()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.HighJump)); 
	}

	public override void OnGround()
	{
		GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Fall_To_Ground)); 
	}

	public override void OnHurt()
	{
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Hurt)); 
	}

	public override void OnDead()
	{
        GameEventDispatcher.dispatcherEvent(this, new AnimatorEvent(AnimatorEventType.Dead));
    }

	#endregion
}
