/*
 * Spawns the chase NPC once per run, when the run distance passes the show distance minus the
 * forward distance. It places the NPC 80 units ahead of the player along the current ground's
 * start direction, dropped onto the Ground layer. Init(LevelInfo) sets the show distance and
 * prefab and clears the old NPC. Init() reads the pet NPC id and score from saved data, and
 * ActivityLogic reports a catch once the score threshold is passed, without spawning anything.
 */
using UnityEngine;

public class NPCManager : MonoBehaviour
{
    private static NPCManager instance;
    public static NPCManager Instance
    {
        get
        {
            // Found in the scene lazily on first access.
            if (instance == null) instance = GameObject.FindObjectOfType<NPCManager>();
            return instance;
        }
    }
    public static string NPC_PREFAB_PATH = "NPC/NPC_";
    public GameObject NPCPrefab;
    public GameObject npcObj;

    private bool isShow;
    public NPCControl npcControl;
    private int layerMask;

    #region NPC 参数
    public float NPCshowDistance = 200;
    public float NPCForwardDistance = 60;
    //活动模式NPC出现分数
    public float npcScore;
    public int npcID = 0;
    private Vector3 pos;
    private RaycastHit hitInfo;
    #endregion
    

    public void Init(LevelInfo levelInfo)
    {
        isShow = false;

        this.NPCshowDistance = levelInfo.npcShowDistance;
        if (levelInfo.prefab != null)
            NPCPrefab = levelInfo.prefab;

		if (npcObj)
		{
			Destroy(npcObj);
		}
        //获取地面层
        layerMask = 1 << LayerMask.NameToLayer("Ground");
    }

    public void Init()
    {
		// Saved id is offset by 100, e.g. 103 gives 3 and loads prefab NPC/NPC_4; negative results
		// clamp to 0.
		npcID = GameDataManager.getVali(G_DataType.PET_NPC_ID, false) - 100;
		int tempScore = GameDataManager.getVali(G_DataType.PET_NPC_SCORE, false) ;
		HowinLog.Log("NPCManager Init : NPCID : "+npcID+" NPCScore : "+npcScore);

		npcID = npcID >= 0 ? npcID : 0;
		// A saved score replaces the inspector value only when it is positive.
		npcScore = tempScore > 0 ? tempScore : npcScore;

        NPCPrefab = Resources.Load(NPC_PREFAB_PATH + (npcID+1)) as GameObject;
        Resources.UnloadUnusedAssets();
        //获取地面层
        layerMask = 1 << LayerMask.NameToLayer("Ground");
    }



    /// <summary>
    /// 跑酷模式与娱乐模式共用的逻辑
    /// </summary>
    public void Logic()
    {
        if (!isShow)
        {
            // For example, show distance 200 and forward distance 60 spawn the NPC once the run
            // distance passes 140.
            if (DynamicData.RunDistance > NPCshowDistance - NPCForwardDistance)
            {
                CreateNPC();
            }
            else
            {
            }
        }
    }

    /// <summary>
    /// 广场舞模式用
    /// </summary>
    public void ActivityLogic()
    {
        if(!isShow)
        {
            if(DynamicData.RunScore > npcScore)
            {
				// Setting isShow first makes the catch report happen only once.
				isShow = true;
				CatchByPlayer();
            }
        }
    }

    /// <summary>
    /// 创建NPC
    /// </summary>
    private void CreateNPC()
    {
        // If the ground data is not ready, isShow stays false, so Logic retries on a later call.
        if (GroundManager.Instance.curGround != null && GroundManager.Instance.GetLastTrackInfo() != null)
        {
            isShow = true;
            pos = PlayerControl.Instance.trans.position + GroundManager.Instance.curGround.StartPoint.forward.normalized * 80;
            // Casts down from 100 units above, over up to 1000 units; without a hit the unsnapped
            // position is kept, and the NPC spawns 1 unit above it.
            if (Physics.Raycast(pos + Vector3.up * 100, -Vector3.up, out hitInfo, 1000, layerMask))
            {
                pos = hitInfo.point;
            }
            npcObj = Instantiate(NPCPrefab, pos + Vector3.up * 1, Quaternion.identity) as GameObject;
            npcControl = npcObj.GetComponent<NPCControl>();
        }
        
    }

    /// <summary>
    /// 玩家触碰到NPC
    /// </summary>
    public void CatchByPlayer()
    {
        // Only Happy mode forwards the catch to the activity manager.
        if (ActivityManager.Instance != null && ActivityManager.Instance.IsGameMode(GameModel.Happy))
            ActivityManager.Instance.PlayerCatchNPC(npcID);
    }


}
