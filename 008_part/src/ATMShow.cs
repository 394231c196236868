/*
 * Plays a summon cutscene built from seven role models around the current player. OnEnable saves
 * the camera settings and starts ShowAtmsBeforeCall. That coroutine parents every role except the
 * current one onto atmShowPoses with an outline, then after camerarottime opens the gift UI with
 * DoAfterChoose as its callback. A false choice restores the camera, and 1.5 seconds later
 * DoDontBuy resumes play. A true choice flies the six models out and runs ShowAtms, which lines up
 * all seven, fires their lasers into a gather point, sends a final beam at the boss and resumes
 * play; both endings destroy this object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

//奥特曼登场
public class ATMShow : MonoBehaviour
{
    public enum ATMSHOWSTEP
    {
        召唤前展示奥特曼,
        依次展示奥特曼,
        奥特曼技能展示,
        没买恢复正常,
    }
    [SerializeField]
    private ATMSHOWSTEP atmShowStep = ATMSHOWSTEP.召唤前展示奥特曼;
    /// <summary>
    /// Indexed by role index 0 to 6 in ShowAtms, so it needs at least seven entries; the current
    /// role's fresh model is also parented to its own entry here.
    /// </summary>
    public Transform[] atmPoses;
    /// <summary>
    /// Filled in spawn order with the current role skipped, so six entries are used when the
    /// current role index is 0 to 6.
    /// </summary>
    public Transform[] atmShowPoses;
    /// <summary>
    /// Read with the role index rather than the spawn order, so it needs an entry for every role
    /// from 0 to 6 that can be shown.
    /// </summary>
    public Color[] outColors;
    public GameObject cameraObj;
    private int curAtmIndex = 0;
    private Animator cameraAnimator;
    private List<PlayerModelController> playerModelCtrlList;
    private int playerId;
    [HowinInspectorLabel("等待起始镜头转到展示时间")]
    public float camerarottime = 3f;
    [HowinInspectorLabel("奥特曼出场完毕等待时间")]
    public float waitTime = 3f;
    [HowinInspectorLabel("技能动作时长")]
    public float skillPreTime = 2f;
    [HowinInspectorLabel("技能展示时间")]
    public float skillShowTime = 4f;
    [HowinInspectorLabel("激光汇聚特效延迟(从单个激光出现开始计时)")]
    public float GatherEffectDelayTime = 0.5f;
    [HowinInspectorLabel("激光汇聚特效展示时长")]
    public float GatherEffectTime = 2.5f;
    /// <summary>
    /// Read by position in the list after it is sorted by role index. Each value is the pause after
    /// revealing that model, so the reveal phase lasts 1 second plus the sum of all entries.
    /// </summary>
    public float[] showIntervals;
    /// <summary>
    /// Also read by sorted position, so entry i is the laser fired by role i.
    /// </summary>
    public GameObject[] skillLaserPrefabs;
    [HowinInspectorLabel("激光汇聚点")]
    public GameObject LaserGatherPoint;
    [HowinInspectorLabel("激光汇聚特效预制体")]
    public GameObject LaserGatherEffect;
    [HowinInspectorLabel("最终激光预制体")]
    public GameObject allLaserPrefab;
    /// <summary>
    /// Holds the camera target parameters, size and animation speed captured in OnEnable; both the
    /// buy path and the no-buy path reapply it.
    /// </summary>
    private ChangeCameraAttri preCameraAttri;
    void OnEnable()
    {
        atmShowStep = ATMSHOWSTEP.召唤前展示奥特曼;
        playerModelCtrlList = new List<PlayerModelController>();
        preCameraAttri = new ChangeCameraAttri(CameraFollow.Instance.targetparam);
        preCameraAttri.size = CameraFollow.Instance.cam.orthographicSize;
        preCameraAttri.aniSpeed = CameraFollow.Instance.aniSpeed;
        cameraAnimator = cameraObj.GetComponent<Animator>();
        StartCoroutine("ShowAtmsBeforeCall");
    }

    /// <summary>
    /// Scratch reference shared by both coroutines for the model being set up; it only ever holds
    /// the last one spawned.
    /// </summary>
    private GameObject playerObj;
    IEnumerator ShowAtmsBeforeCall()
    {
        PlayerControl.Instance.HideShadow();
        playerId = GameDataManager.getCurrentRoleIndex();
        int atmPoseIndex = 0;
        //加入高亮
        if (!QualityManager.lowGraphicsLevel)
        {
            if (CameraFollow.Instance.highlightEffect != null)
            {
                CameraFollow.Instance.highlightEffect.enabled = true;
                CameraFollow.Instance.useHighlight = true;
            }
        }

        // Walks role indices 0 to 6 and skips the current role. With role 2, it places Player_1,
        // Player_2 and Player_4 to Player_7 on show poses 0 to 5.
        for (int i = 0; i < 7; i++)
        {
            if (playerId == i)
                continue;
            // Reuses a pooled model when one exists, and otherwise loads the prefab from Resources
            // and instantiates it.
            playerObj = SpawnManager.Instance.GetPlayerModelFromPool("Player_" + (i + 1)) as GameObject;
            if (playerObj == null)
                playerObj = Instantiate(Resources.Load("Players/Player_" + (i + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
            playerObj.SetActive(true);
            playerObj.transform.parent = atmShowPoses[atmPoseIndex];
            if (!QualityManager.lowGraphicsLevel)
            {
                HighlightableObject hlo = playerObj.AddComponent<HighlightableObject>();
                // The outline colour is picked with the role index i, while the pose slot comes
                // from atmPoseIndex.
                hlo.ConstantOnImmediate(outColors[i]);
            }
            atmPoseIndex++;
            playerObj.transform.localPosition = Vector3.zero;
            playerObj.transform.localEulerAngles = Vector3.zero;
            PlayerModelController playerModelCtrl = playerObj.GetComponent<PlayerModelController>();
            playerModelCtrl.roleIndex = i;
            playerModelCtrl.InitAniControl();
            // The argument grows by 0.1 per role index, for example 0.3 for role 3, so the models
            // start offset from one another.
            playerModelCtrl.PlayFlyWait(i * 0.1f);
            playerModelCtrlList.Add(playerModelCtrl);
            // Yielding a plain value waits one frame, so one model is set up per frame.
            yield return 1;
        }
        yield return new WaitForSeconds(camerarottime);
        // Without a UI instance, nothing here calls DoAfterChoose.
        if (LTUIInterface.instance != null)
            LTUIInterface.instance.ShowGameGifts(DoAfterChoose);

    }
    /// <summary>
    /// 购买完毕后
    /// </summary>
    /// <param name="buy"></param>
    public void DoAfterChoose(bool buy)
    {
        //去掉高亮
        if (!QualityManager.lowGraphicsLevel)
        {
            // At this point the list holds only the show models, and each got a
            // HighlightableObject in ShowAtmsBeforeCall under the same quality check.
            for (int i = 0; i < playerModelCtrlList.Count; i++)
            {
                HighlightableObject hlo = playerModelCtrlList[i].gameObject.GetComponent<HighlightableObject>();
                hlo.ConstantOff();
            }
            if (CameraFollow.Instance.highlightEffect != null)
            {
                CameraFollow.Instance.highlightEffect.enabled = false;
                CameraFollow.Instance.useHighlight = false;
            }
        }
        if (buy)
        {
            DoATMFlyOut();
            StartCoroutine("ShowAtms");
        }
        else
        {
            // Pausing stays off through the 1.5 second wait while the camera returns to the saved
            // settings; DoDontBuy turns it back on.
            Master.canPause = false;
            CameraFollow.Instance.ChanageCameraAttri(preCameraAttri);
            CameraFollow.Instance.aniSpeed = preCameraAttri.aniSpeed;
            Invoke("DoDontBuy", 1.5f);
        }
    }
    public void DoDontBuy()
    {
        Master.canPause = true;
        // Puts the game back into Running and unpauses the Monster clock before this controller
        // destroys itself.
        Master.GameState = GameState.Running;
        Timekeeper.instance.Clock("Monster").paused = false;
        PlayerControl.Instance.ShowShadow();
        Destroy(gameObject);
    }
    IEnumerator ShowAtms()
    {
        cameraObj.SetActive(true);
        // The in-game player model is hidden while a separate copy of the current role takes part
        // in the show; it is shown again near the end.
        PlayerControl.Instance.playerModelCtrl.gameObject.SetActive(false);
        CameraFollow.Instance.ChanageCameraAttri(preCameraAttri);
        CameraFollow.Instance.aniSpeed = preCameraAttri.aniSpeed;
        playerObj = Instantiate(Resources.Load("Players/Player_" + (playerId + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
        playerObj.transform.parent = atmPoses[playerId];
        playerObj.transform.localPosition = Vector3.zero;
        playerObj.transform.localEulerAngles = Vector3.zero;
        PlayerModelController playerModelCtrl = playerObj.GetComponent<PlayerModelController>();
        playerModelCtrl.roleIndex = playerId;
        playerModelCtrl.InitAniControl();
        playerModelCtrl.PlayFlyWait(0);
        playerModelCtrlList.Add(playerModelCtrl);
        // Sorting by roleIndex makes list position equal to role index, so entry i pairs with
        // atmPoses[i], showIntervals[i] and skillLaserPrefabs[i]. The loop below then reads seven
        // entries.
        playerModelCtrlList.Sort((p1, p2) => p1.roleIndex.CompareTo(p2.roleIndex));
        for (int i = 0; i < 7; i++)
        {
            playerModelCtrlList[i].transform.parent = atmPoses[i];
            playerModelCtrlList[i].transform.localPosition = Vector3.zero;
            playerModelCtrlList[i].transform.localEulerAngles = Vector3.zero;
            // All seven models are parked hidden so that the next loop can reveal them one at a
            // time.
            playerModelCtrlList[i].gameObject.SetActive(false);
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < playerModelCtrlList.Count; i++)
        {
            playerModelCtrlList[i].gameObject.SetActive(true);
            playerModelCtrlList[i].PlayShow();
            // If the pose has an Animation, it plays alongside that model's show.
            if (atmPoses[i].GetComponent<Animation>() != null)
                atmPoses[i].GetComponent<Animation>().Play();

            yield return new WaitForSeconds(showIntervals[i]);
        }
        // With the default values, the lasers appear 6 seconds plus the showIntervals sum after
        // ShowAtms starts. The gather effect follows 0.5 seconds later, the final beam 2.5 seconds
        // after that, and the ending 4 seconds after the beam.
        yield return new WaitForSeconds(waitTime);
        for (int i = 0; i < playerModelCtrlList.Count; i++)
        {
            playerModelCtrlList[i].PlayEquipSkillAni();
        }
        yield return new WaitForSeconds(skillPreTime);
        for (int i = 0; i < playerModelCtrlList.Count; i++)
        {
            GameObject laserObj = Instantiate(skillLaserPrefabs[i]) as GameObject;
            // Each laser starts at the model's first bullet emitter launch port and faces the
            // gather point; init receives the distance between the two.
            laserObj.transform.position = playerModelCtrlList[i].BulletEmitters[0].launchportTrans.position;
            laserObj.transform.LookAt(LaserGatherPoint.transform.position);
            laserObj.GetComponent<LaserControl>().init(Vector3.Distance(LaserGatherPoint.transform.position, laserObj.transform.position));

        }
        yield return new WaitForSeconds(GatherEffectDelayTime);
        ShowGatherEffect();

        // cameraObj was activated at the start of ShowAtms, so its Animator is live for this
        // trigger.
        cameraAnimator.SetTrigger("ShowGatherTrigger");
        yield return new WaitForSeconds(GatherEffectTime);

        GameObject laserObj1 =Instantiate(allLaserPrefab) as GameObject;
        laserObj1.transform.position = LaserGatherPoint.transform.position;
        //计算终点
        Vector3 toPos;
        // Aims at the boss's center transform when it is set, otherwise at its main transform.
        // With no boss, it aims 20 units along the gather point's forward axis.
        MonsterControl boss = GetBoss();
        if (boss != null)
        {
            if (boss.monsterCenterTrans != null)
                toPos = boss.monsterCenterTrans.position;
            else
                toPos = boss.monsterTrans.position;
        }
        else
            toPos = LaserGatherPoint.transform.position + LaserGatherPoint.transform.forward * 20;
        laserObj1.transform.LookAt(toPos);
        laserObj1.GetComponent<LaserControl>().init(Vector3.Distance(toPos, laserObj1.transform.position));
        // Turns on the per-frame particle refresh in LateUpdate for the length of skillShowTime.
        startParticle = true;
        yield return new WaitForSeconds(skillShowTime);
        if(boss!=null)
        {
            // A PetBossCtrl boss ends through OnForceDead; any other boss ends through
            // OnForceKilled.
            if (boss is PetBossCtrl)
                (boss as PetBossCtrl).OnForceDead();
            else
                boss.OnForceKilled();
        }
        PlayerControl.Instance.playerModelCtrl.gameObject.SetActive(true);
        // On reversed ground the restored model idles; otherwise it runs.
        if (GroundManager.Instance.isReverse)
        {
            PlayerControl.Instance.playerModelCtrl.playIdleAni(1);
        }
        else
        {
            PlayerControl.Instance.playerModelCtrl.PlayRunAni();
        }
        // The run animation speed scales with current speed over start speed; for example, 12 over
        // 8 gives 1.5.
        PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(PlayerControl.Instance.currentSpeed / PlayerControl.Instance.startSpeed);
        Master.GameState = GameState.Running;
        Timekeeper.instance.Clock("Monster").paused = false;
        Master.canPause = true;
        // Cleared before the object is destroyed so that LateUpdate stops touching the models.
        startParticle = false;
        PlayerControl.Instance.ShowShadow();
        Destroy(gameObject);
    }

    public void ShowGatherEffect()
    {
        if (LaserGatherEffect != null)
        {
            GameObject gatherEffectObj = Instantiate(LaserGatherEffect) as GameObject;
            gatherEffectObj.transform.parent = LaserGatherPoint.transform;
            gatherEffectObj.transform.localPosition = Vector3.zero;
            gatherEffectObj.transform.localEulerAngles = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns the first monster flagged isBoss in MonsterManager's list, or null when none is
    /// flagged or the list is empty.
    /// </summary>
    public MonsterControl GetBoss()
    {
        for(int i=0;i<MonsterManager.Instance.monsters.Count;i++)
        {
            if (MonsterManager.Instance.monsters[i].isBoss)
                return MonsterManager.Instance.monsters[i];
        }
        return null;
    }

    /// <summary>
    /// Plays each listed model's fly-out and starts the DOTweenAnimation on its parent pose, so
    /// every atmShowPoses entry in use needs that component.
    /// </summary>
    private void DoATMFlyOut()
    {
        for (int i = 0; i < playerModelCtrlList.Count; i++)
        {
            playerModelCtrlList[i].PlayFlyOut();
            playerModelCtrlList[i].transform.parent.GetComponent<DOTweenAnimation>().DOPlay();
        }
    }
    private bool startParticle = false;
    /// <summary>
    /// Runs after the frame's animation update. While startParticle is set, it refreshes the skill
    /// particles of every listed model and of the in-game player model.
    /// </summary>
    void LateUpdate()
    {
        if(startParticle)
        {
            for(int i=0;i<playerModelCtrlList.Count;i++)
            {
                playerModelCtrlList[i].UpdateEquipSkillParicle();
            }
            PlayerControl.Instance.playerModelCtrl.UpdateEquipSkillParicle();
        }
    }
    void Update()
    {
        switch (atmShowStep)
        {
            case ATMSHOWSTEP.召唤前展示奥特曼:
                break;
            case ATMSHOWSTEP.依次展示奥特曼:
                break;
            case ATMSHOWSTEP.奥特曼技能展示:
                break;
            case ATMSHOWSTEP.没买恢复正常:
                break;
        }
    }
}
