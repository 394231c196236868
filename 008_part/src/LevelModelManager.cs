using UnityEngine;

/// <summary>
/// 关卡模式: the in-level side of a stage: which level is played (the one entered from the level
/// map, G_DataType.SCENE_TEST), its target as the level UI shows it, and the end of the level: the
/// state turns LevelComplete once, after the finish delay the reward box (LevelRewardBoxControl)
/// comes, and when it is opened or timed out the result screen gets the round's points
/// (ModelLevelManager.GameFinish).
/// </summary>
public class LevelModelManager : MonoBehaviour
{
    static LevelModelManager instance;
    public static LevelModelManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<LevelModelManager>();
            return instance;
        }
    }

    public int levelID = 1;
    /// <summary>
    /// 结束动画: whether the finish is played out (finishDelay seconds) before the result screen.
    /// </summary>
    public bool showFinishCGAnim = true;
    public float finishDelay = 2f;
    [HideInInspector]
    public bool isComplete;
    /// <summary>
    /// 剩余目标: the level's target count still to go (the first star's condition).
    /// </summary>
    [HideInInspector]
    public int targetNum;
    [HideInInspector]
    public Vector3 lastDieMonsterPos;

    ModelLevelGameMessage levelMessage;

    void Awake()
    {
        instance = this;
    }

    public void Initialize()
    {
        int id = GameDataManager.getVali(G_DataType.SCENE_TEST);
        if (id > 0) levelID = id;
        isComplete = false;
        showFinishCGAnim = true;
        targetNum = 0;
        holdTime = 0;
        levelMessage = ModelLevelManager.instance != null ? ModelLevelManager.instance.getModelLevelGameMessage() : null;
        if (levelMessage != null && levelMessage.starConditions != null && levelMessage.starConditions.Length > 0)
            targetNum = levelMessage.starConditions[0];
        HowinLog.Log("LevelModelManager Initialize: level " + levelID);
    }

    /// <summary>
    /// 关卡界面: after the opening, the level's target is shown on the game UI.
    /// </summary>
    public void InitLevelModelUI()
    {
        if (GameRunUI.instance != null && GameRunUI.instance.gameObject.activeSelf && GameRunUI.instance.message != null)
            GameRunUI.instance.showLevelTargetAni();
    }

    /// <summary>
    /// 新手引导后: the level goes on as a normal run.
    /// </summary>
    public void StartLevelAfterTutorial()
    {
        Master.SetState(GameState.Running);
        Master.SetGameMode(GameMode.NormalRun);
        Master.canPause = true;
        InitLevelModelUI();
    }

    /// <summary>
    /// 坚持时间: the seconds the race has run (a stop of time, as the tutorial's, adds nothing).
    /// </summary>
    [HideInInspector]
    public float holdTime;

    void Update()
    {
        if (!isComplete && Master.GameState == GameState.Running)
            holdTime += Time.deltaTime;
    }

    public void ReduceTargetNum(int num)
    {
        targetNum -= num;
        if (targetNum < 0) targetNum = 0;
    }

    /// <summary>
    /// 关卡结束 (the end trigger, the last monster, a scripted end): once per level.
    /// </summary>
    public void OnLevelEnd(bool dontShowFinishCG)
    {
        if (isComplete) return;
        isComplete = true;
        Master.SetState(GameState.LevelComplete);
        Master.canPause = false;
        HowinLog.Log("OnLevelEnd: level " + levelID);
        if (dontShowFinishCG || !showFinishCGAnim)
            ShowRewardBox();
        else
            Invoke("ShowRewardBox", finishDelay);
    }

    /// <summary>
    /// 结算宝箱: the box moves in before the game camera and waits for a tap while the game runs
    /// (a pause stops its countdown). On level 1 it waits for the tutorial's tap, which is not in
    /// this build: the result follows once the box has moved in.
    /// </summary>
    void ShowRewardBox()
    {
        Master.SetState(GameState.Running);
        Master.canPause = true;
        LevelRewardBoxControl box = Instantiate(Resources.Load<GameObject>("LevelRewardBox"), Camera.main.transform).GetComponent<LevelRewardBoxControl>();
        box.Init(this);
        if (levelID == 1)
            Invoke("GotoSucessResult", box.MoveTime);
    }

    /// <summary>
    /// 宝箱之后 (LevelRewardBoxControl, tapped open or timed out): on to the success result.
    /// </summary>
    public void GotoSucessResult()
    {
        DoLevelComplete();
    }

    /// <summary>
    /// 结算: the round's points by the level's kind, as the run counted them: coins picked up,
    /// monsters killed, bosses killed (none: a failed run, a negative result), the health kept of
    /// what was protected (in percent), seconds held.
    /// </summary>
    public void DoLevelComplete()
    {
        CancelInvoke("GotoSucessResult");
        Master.SetState(GameState.LevelComplete);
        Master.canPause = false;
        float point = 0;
        if (levelMessage != null)
        {
            switch (levelMessage.levelType)
            {
                case LevelType.Coin:
                    point = GameDataManager.getVali(G_DataType.Coin);
                    break;
                case LevelType.Kill:
                case LevelType.KillSpecialEnemy:
                    point = GameDataManager.getVali(G_DataType.KillMonsterNum);
                    break;
                case LevelType.KillBoss:
                    point = GameDataManager.getVali(G_DataType.killedBossNum) + GameDataManager.getVali(G_DataType.BOSS);
                    if (point == 0)
                        point = -1;
                    break;
                case LevelType.Protect:
                    point = (int)(DefenseProtectObj.instance.GetHPPercent() * 100);
                    break;
                case LevelType.HoldTime:
                    point = (int)holdTime;
                    break;
            }
        }
        if (ModelLevelManager.instance != null)
            ModelLevelManager.instance.GameFinish(point);
    }
}
