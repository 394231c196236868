/*
 * Runs one placed obstacle: it resets the obstacle on spawn, reacts when a character touches it,
 * animates knock-off flights, and saves or loads its settings. After a spawner calls Init, Update
 * steps the move, audio, animation and monster sub-components and whichever flight is active, but
 * only while the game is running and the visibility flag Enabled is set. GetObstacle branches on
 * triggerResult to hurt the player, spawn objects, knock the model away, send acceleration or
 * bounce events, or carry the player along the move path through callbacks. The flag isTriggered,
 * cleared on each Init, makes most triggers fire only once, and deactivating the object ends
 * pending spawn coroutines through OnDisable.
 */
using System;
using System.Collections;
using UnityEngine;

// 障碍物组件，每个障碍物挂一个该脚本，应为根节点
public class ObstacleComponent : MonoBehaviour
{
    /// <summary>
    /// Root transform cached in Awake; ObstacleTrans falls back to it when no separate model is
    /// assigned.
    /// </summary>
    public Transform Self;

    /// <summary>
    ///  障碍物ID
    /// </summary>
    public int obstacleID = 0;


    /// <summary>
    /// Shared by every instance and refreshed from PlayerControl.Instance on each Init; HitFly
    /// reads its forward, so Init must have run with a player present before a hit-fly starts.
    /// </summary>
    public static Transform playerTrans = null;
    /// <summary>
    ///  障碍物模型
    /// </summary>
    public Transform obstacleTrans;
    /// <summary>
    ///  运动组件
    /// </summary>
    public ObstacleMoveComponent moveComponent;
    /// <summary>
    ///  动画组件
    /// </summary>
    public ObstacleAnimComponent animComponent;
    /// <summary>
    ///  声音组件
    /// </summary>
    public ObstacleAudioComponent audioComponent;
    /// <summary>
    ///  导向组件
    /// </summary>
    public ObstacleAIComponent aiComponent;
    /// <summary>
    /// 奖励组件
    /// </summary>
    public ObstacleAwardComponent awardComponent;
    /// <summary>
    ///  触发类型
    /// </summary>
    public TriggerType triggerType;
    /// <summary>
    ///  触发方式
    /// </summary>
    public ObstacleMoveTriggerType moveTriggerType;
    /// <summary>
    ///  触发效果
    /// </summary>
    public TriggerResult triggerResult;
    /// <summary>
    /// 统计类型
    /// </summary>
    public StatisticsType staticsticsType;
    /// <summary>
    ///  触发数据
    /// </summary>
    public TriggerResultData triggerData;

    /// <summary>
    /// 记录障碍物的本地位置
    /// </summary>
    private Vector3 obsTempPos;

    /// <summary>
    /// Together with obsTempPos, the model's local pose captured in Awake (or overwritten by
    /// Deserialize for the spawn-object type), restored by EnableObstacleTrans for static or
    /// moveless obstacles.
    /// </summary>
    private Quaternion obsTempRot;

    /// <summary>
    ///  摄像机参数
    /// </summary>
    public CameraParamType cameraParamType;
    /// <summary>
    ///  摄像机记录数据变换
    /// </summary>
    private CameraParameterRecorder recorder;

    /// <summary>
    /// 怪物生成控制器
    /// </summary>
    public MonsterObstacleControl monsterObstacleControl;
    /// <summary>
    ///  是否为显示,是否允许消失
    /// </summary>
    [HideInInspector]
    public bool Enabled = true;
    private bool isMoveTrigger = false;
    public bool useOwnHideDistance = false;
    public float OwnHideDistance = 0f;
    public bool useOwnShowDistance = false;
    public float showDistance = 100;


    /// <summary>
    /// 碰撞器
    /// </summary>
    private Collider thecollider;

    /// <summary>
    /// 出现几率
    /// </summary>
    public float showRate = 1;

    /// <summary>
    /// 抖动屏幕数据
    /// </summary>
    public bool useShakeScreen = false;
    /// <summary>
    /// Duration and strength passed to CameraFollow.ShakeCamera when useShakeScreen is set and a
    /// trigger fires in GetObstacle.
    /// </summary>
    public float shakeTime =0f;
    public float shakeIntensity =0f;

    /// <summary>
    /// Guards OnFollowEnd so the player's spline distance is advanced only once per follow, and
    /// makes OnFollowMove ignore later position callbacks; cleared in Init.
    /// </summary>
    private bool isFollowEnd = false;

    /// <summary>
    /// Set by EnableObstacleTrans; OnTapAttack only starts a tap flight while it is true.
    /// </summary>
    private bool isCanbeTap = false;
    /// <summary>
    /// Once-per-spawn trigger flag: GetObstacle does nothing while it is set, and for the tap and
    /// collision knock-off types it also marks that a flight is in progress.
    /// </summary>
    private bool isTriggered = false;
    private bool isCreateEffect = false;

    /// <summary>
    /// Seconds elapsed since a flight began, accumulated each frame by the flight methods and
    /// compared with their end times; EnableObstacleTrans resets it to zero.
    /// </summary>
    private float triggerEndTime;
    private float triggerUpSpeed;

    #region 生命周期
    /// <summary>
    /// Caches the model's starting local pose before anything moves it, and finds the collider on
    /// the root or else in the children, so Init and the trigger paths can toggle it.
    /// </summary>
    void Awake()
    {
        Self = transform;

        if (obstacleTrans != null)
        {
            obsTempPos = obstacleTrans.localPosition;
            obsTempRot = obstacleTrans.localRotation;
        }

        thecollider = GetComponent<Collider>();
        if (thecollider == null)
        {
            thecollider = GetComponentInChildren<Collider>();
        }
    }
    #endregion

    /// <summary>
    ///  防止生成的物体使用的障碍物组件的场景
    /// </summary>
    public Transform ObstacleTrans
    {
        // Gives callers a transform for the visible model even when obstacleTrans is unset.
        get
        {
            if (obstacleTrans == null)
            {
                return Self;
            }
            return obstacleTrans;
        }
    }



    /// <summary>
    ///  障碍物生成
    /// </summary>
    public void Init(SimpleMonsterGenerator smg = null)
    {
        // Clears state a previous trigger may have left: the follow guard, the collider that the
        // spawn-object type disables, and, through EnableObstacleTrans, the model pose and trigger
        // flags.
        isFollowEnd = false;
        if (PlayerControl.Instance != null)
        {
            playerTrans = PlayerControl.Instance.transform;
        }

        if (thecollider != null)
        {
            thecollider.enabled = true;
        }

        // Keeps the appearance chance within 0..1, so 1.5 becomes 1 and -0.2 becomes 0.
        showRate = Mathf.Clamp01(showRate);
        EnableObstacleTrans();
        if (moveComponent != null)
        {
            // After the move component is reset, a supplied generator's speed overrides its move
            // speed.
            moveComponent.Reset(true);
            if (smg != null)
            {
                moveComponent.SetMoveSpeed(smg.speed);
            }
        }
        if (animComponent != null)
            animComponent.Reset();
        if (audioComponent != null)
            audioComponent.Reset();
        if (awardComponent != null)
            awardComponent.Reset(obstacleTrans);

        if (monsterObstacleControl != null)
            monsterObstacleControl.Init();
    }

    void EnableObstacleTrans()
    {
        if (obstacleTrans != null)
        {
            obstacleTrans.gameObject.SetActive(true);
            // Only static or moveless obstacles get their saved pose back; a moving obstacle's
            // model keeps its current pose here.
            if (moveComponent == null || moveComponent.type == ObstacleMoveType.静态障碍)
            {
                if (obstacleTrans != null)
                {
                    obstacleTrans.localPosition = obsTempPos;
                    obstacleTrans.localRotation = obsTempRot;
                }
            }
        }
        // Clears the trigger and flight state so the obstacle can be triggered or tapped again and
        // any new flight starts its timer from zero.
        isTriggered = false;
        isCanbeTap = true;
        triggerEndTime = 0f;
        isHitFly = false;
    }

    void Update()
    {
        // While the game is not running nothing advances, including flight timers.
        if (!Master.IsGameRun)
            return;

        if (Enabled)
        {
            // A hit-fly started by OnHitFly takes over the whole frame: no trigger flight,
            // movement, audio, animation or AI runs until the object deactivates.
            if (isHitFly)
            {
                HitFly();
                return;
            }

            // Only the two knock-off types need per-frame work here; the tap type also polls for
            // input every frame.
            switch (triggerResult)
            {
                case TriggerResult.点击击飞:
                    OnTapAttack();
                    break;
                case TriggerResult.碰撞击飞:
                    OnTriggerAttack();
                    break;
            }
        }

        if (!Master.IsGameRun)
            return;

        if (Enabled)
        {
            // Movement runs unless the obstacle is a triggered tap or collision knock-off, whose
            // flight now owns the model, or a follow-type obstacle; obstacles with a
            // MonsterObstacleControl are not moved here.
            if((!isTriggered || (triggerResult != TriggerResult.碰撞击飞 && triggerResult != TriggerResult.点击击飞)) && triggerResult != TriggerResult.主角跟随)
            {
                if(moveComponent !=null && monsterObstacleControl == null)
                    moveComponent.UpdateMove(1f, false);
            }
            else if (isTriggered && triggerResult == TriggerResult.主角跟随)
            {
                // A follow-type obstacle moves only after the player has touched it, and its move
                // callbacks then carry the player along through OnFollowMove.
                if (moveComponent != null)
                    moveComponent.UpdateMove(1f, false);
            }
            if (audioComponent != null)
                audioComponent.UpdateAudio();
            if (animComponent != null)
                animComponent.UpdateAnimation();

            if (monsterObstacleControl != null)
                monsterObstacleControl.UpdateAI();
        }
    }

    void LateUpdate()
    {

    }

    private void OnDisable()
    {
        // Deactivation cancels any pending OnCreateObj or OnCreateObjByObstacle delay, so a hidden
        // obstacle does not spawn its object later.
        StopAllCoroutines();
    }

    /// <summary>
    /// Unity sends these when a renderer on this GameObject becomes visible to any camera or stops
    /// being visible to all of them; Enabled gates the per-frame work in Update, so off-screen
    /// obstacles stop moving and animating.
    /// </summary>
    void OnBecameVisible()
    {
        Enabled = true;
        isMoveTrigger = false;
    }

    void OnBecameInvisible()
    {
        Enabled = false;
    }


    #region Interact Func
    /// <summary>
    /// Last character passed to GetObstacle; the acceleration and bounce cases check whether it is
    /// the player.
    /// </summary>
    CharacterControl curCharacter = null;
    /// <summary>
    /// Player positions at the start of a follow and at the last OnFollowMove callback; OnFollowEnd
    /// adds their straight-line distance to the spline distance.
    /// </summary>
    private Vector3 startPos;
    private Vector3 endPos;
    // 触碰障碍物
    public void GetObstacle(CharacterControl playerControl)
    {
        curCharacter = playerControl;
        DortanorLog.Log("isTriggered:" + isTriggered);
        // Once triggered, further touches are ignored until Init clears the flag; cases that do
        // not set it (damage, acceleration attack, and acceleration or bounce by non-player
        // characters) can fire on every touch.
        if (!isTriggered)
        {
            switch (triggerResult)
            {
                case TriggerResult.角色受伤:
                    // Only the player is hurt; the obstacle then deactivates through its own
                    // OnDestroy method, which hides it with SetActive(false) rather than
                    // destroying it.
                    if (playerControl.IsPlayer)
                    {
                        if (playerControl.eventReveiver != null)
                            playerControl.eventReveiver.OnCharacterGetObstacle();

                        OnDestroy();
                    }
                    break;
                case TriggerResult.生成物体:
                    // The collider is disabled so no further contact reaches this obstacle, and
                    // the spawn waits delyTime seconds in a coroutine started by name, which
                    // StopAllCoroutines in OnDisable can cancel.
                    isTriggered = true;
                    if (thecollider != null)
                        thecollider.enabled = false;
                    StartCoroutine("OnCreateObj", triggerData.delyTime);
                    break;
                case TriggerResult.碰撞击飞:
                    // While the boss slow-motion plays, the hit is ignored and isTriggered stays
                    // clear, so a later touch can still knock the obstacle away; the animation and
                    // audio below still play.
                    if(PetBossCtrl.Instance != null && PetBossCtrl.Instance.isPlaySlow)
                    {
                        Debug.Log("Boss Die Ball Stay");
                    }
                    else
                    {
                        ResetHurtBomb();

                        isTriggered = true;
                        // The flight direction is the character's forward turned shiftAngle
                        // degrees about world up, fixed at contact; with forward along +Z, 90
                        // gives +X and -90 gives -X.
                        moveDirection = Quaternion.AngleAxis(triggerData.shiftAngle, Vector3.up) * playerControl.trans.forward;
                    }
                    break;
                case TriggerResult.加速:
                    // Only the player locks the trigger, so other characters can keep receiving
                    // the boost.
                    if (curCharacter is PlayerControl)
                        isTriggered = true;
                    // The recorder is looked up on each touch and, for the auto-restore camera
                    // type, must exist because TriggerResult is called on it.
                    recorder = GetComponent<CameraParameterRecorder>();
                    if (cameraParamType == CameraParamType.替换相机参数加自动恢复)
                    {
                        recorder.TriggerResult();
                    }
                    // The true flag marks the start of the boost; ExitObstacle sends the matching
                    // end event.
                    GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(true, playerControl, triggerData.accTime, recorder, triggerResult == TriggerResult.加速));
                    break;
                case TriggerResult.弹跳:
                    if (curCharacter is PlayerControl)
                        isTriggered = true;
                    recorder = GetComponent<CameraParameterRecorder>();
                    if (cameraParamType == CameraParamType.替换相机参数加自动恢复)
                    {
                        recorder.TriggerResult();
                    }
                    // Whether the character may change lanes mid-bounce is written onto it before
                    // the bounce event, which carries the world positions of the start and target
                    // points.
                    playerControl.character.isCanShift = triggerData.isCanShift;
                    GameEventDispatcher.dispatcherEvent(this, new CharacterBounceEvent(
                        triggerData.bounceTarget.position,
                        triggerData.bounceStart.position,
                        triggerData.flySpeed,
                        triggerData.gravity,
                        playerControl, recorder
                        ));
                    break;
                case TriggerResult.主角跟随:
                    // Records where the player starts, switches it to automatic movement and stops
                    // the run animation; from then on Update moves this obstacle and the move
                    // callbacks place the player. This type requires a moveComponent.
                    startPos = PlayerControl.Instance.transform.position;

                    PlayerControl.Instance.character.isAutoMove = true;
                    PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(0);


                    // 记录贝塞尔曲线里程
                    DortanorLog.Log("startdistance " + PlayerControl.Instance.splineRun.curDistance);

                    moveComponent.SetMoveCallBack(OnFollowMove);
                    moveComponent.SetFinishCallBack(OnFollowEnd);
                    isTriggered = true;
                    break;
                case TriggerResult.加速攻击:
                    // Fires only while the character is not already accelerating and never sets
                    // isTriggered, so it can repeat after the boost ends.
                    if (!playerControl.character.isAcc)
                    {
                        GameEventDispatcher.dispatcherEvent(this, new CharacterAccHitEvent(true, playerControl, triggerData.accTime, triggerData.accHitDamage, triggerData.accHitMaxSpeed));
                        if(PetBossCtrl.Instance != null)
                        {
                            PetBossCtrl.Instance.DoCameraChange();
                        }
                    }
                    break;
            }
            if (animComponent != null)
                animComponent.GetTrigger();
            if (audioComponent != null)
                audioComponent.GetTrigger();
            isMoveTrigger = true;

            if(useShakeScreen)
            {
                if(CameraFollow.Instance != null)
                {
                    CameraFollow.Instance.ShakeCamera(shakeTime, shakeIntensity);
                }
            }
        }
    }
    /// <summary>
    ///  协同，创建物体
    /// </summary>
    /// <param name="delay">延迟时间</param>
    /// <returns></returns>
    private IEnumerator OnCreateObj(float delay)
    {
        // Counts the delay down by frame time, yielding one frame per step; a delay of 0 or less
        // spawns right away, inside the StartCoroutine call.
        float f = delay;
        while (f > 0)
        {
            f -= Time.deltaTime;
            yield return 1;
        }

        if (triggerData.newPrefab != null)
        {
            // The new object takes the model's world pose; assigning a mount point afterwards
            // parents it while keeping that world pose.
            GameObject go = Instantiate(triggerData.newPrefab, obstacleTrans.position, obstacleTrans.rotation) as GameObject;
            if (triggerData.createPos != null) // 生成挂载点的坑
            {
                go.transform.parent = triggerData.createPos;
            }
        }
    }
    /// <summary>
    /// 碰撞创建逻辑
    /// </summary>
    /// <param name="col"></param>
    private void OnTriggerEnter(Collider col)
    {
        // Spawning can also be started by another obstacle entering this trigger: the other
        // collider must be tagged Obstacle and not be on the Trigger layer, and it fires once,
        // disabling this collider.
        if(triggerResult == TriggerResult.生成物体 && col.CompareTag("Obstacle"))
        {
            if (col.gameObject.layer != LayerMask.NameToLayer("Trigger"))
            {
                if (!isTriggered)
                {
                    StartCoroutine("OnCreateObjByObstacle", triggerData.delyTime);
                    isTriggered = true;

                    if (thecollider != null)
                        thecollider.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// 碰撞创建，延时生成
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    private IEnumerator OnCreateObjByObstacle(float delay)
    {
        float f = delay;
        while (f > 0)
        {
            f -= Time.deltaTime;
            yield return 1;
        }
        if (triggerData.newPrefab != null)
        {
            GameObject go = Instantiate(triggerData.newPrefab, obstacleTrans.position, obstacleTrans.rotation) as GameObject;
            if (triggerData.createPos != null) // 生成挂载点的坑
            {
                go.transform.parent = triggerData.createPos;
            }
            // Unlike OnCreateObj, the new object is then snapped to local zero, so with a mount
            // point it sits exactly at the mount point's origin.
            go.transform.localPosition = Vector3.zero;
        }
    }
    
    // 主角跟随
    void OnFollowMove(Vector3 pos)
    {
        // Called by the move component with each new path position; the player is placed there
        // directly and the last point is kept as endPos.
        if (isFollowEnd)
            return;
        PlayerControl.Instance.transform.position = pos;
        endPos = pos;
    }

    void OnFollowEnd()
    {
        // Runs once per follow: it advances the spline distance by the straight-line gap between
        // start and end (start (0,0,0) and end (3,0,4) adds 5), then restores manual movement, the
        // current ground's run speed and the track chosen from this obstacle's position.
        if (triggerResult != TriggerResult.主角跟随)
            return;
        if (isFollowEnd)
            return;
        isFollowEnd = true;
        DortanorLog.Log("start" + startPos + "obver" + endPos + "distance " + PlayerControl.Instance.splineRun.curDistance);
        PlayerControl.Instance.splineRun.AddCurDistance(Vector3.Distance(startPos, endPos));
        DortanorLog.Log("start" + startPos + "obver" + endPos + "distance " + PlayerControl.Instance.splineRun.curDistance);
        PlayerControl.Instance.character.isAutoMove = false;
        PlayerControl.Instance.playerAnimCtrl.SetRunSpeed(GroundManager.Instance.curGround.Speed);
        PlayerControl.Instance.running.ResetTrackId(this.transform.position);
    }

    /// <summary>
    /// Lets other code play the trigger sound without triggering the obstacle.
    /// </summary>
    public void PlayTriggerAudio()
    {
        if (audioComponent != null)
            audioComponent.GetTrigger();
    }

    /// <summary>
    ///  离开障碍物
    /// </summary>
    /// <param name="playerControl"></param>
    public void ExitObstacle(CharacterControl playerControl)
    {

        DortanorLog.Log("ObstacleComponent ExitObstacle: ");

        // Only the acceleration type reacts to leaving: it sends the end event, with zero
        // duration, for the boost started in GetObstacle.
        if (triggerResult == TriggerResult.加速)
        {
            GameEventDispatcher.dispatcherEvent(this, new CharacterAccEvent(false, playerControl, 0, GetComponent<CameraParameterRecorder>(), triggerResult == TriggerResult.加速));
        }
    }


    /// <summary>
    ///  判断是否点击，以及点击的是否是该障碍物
    /// </summary>
    void OnTapAttack()
    {
        // A tap is a left-click or a touch with more than one finger; the raycast from the main
        // camera reaches 100 units and must report this obstacle's root transform.
        if (Input.GetMouseButtonDown(0) || Input.touchCount > 1)
        {
            if (!isTriggered && isCanbeTap)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100)) //点击障碍物
                {
                    if (hit.transform == transform)
                    {
                        isTriggered = true;
                        // Coroutines are stopped and the trigger animation is played only when a
                        // trigger clip is set; the flight starts either way.
                        if (triggerData.triggerAnimClip.clip != null)
                        {
                            StopAllCoroutines();
                            animComponent.GetTrigger();
                        }
                    }
                }
            }
        }

        if (isTriggered)
        {
            // Each frame the model moves along the root's backward direction, converted to model
            // space, at flySpeed, plus upSpeed upward, minus gravity times elapsed time; with
            // upSpeed 10 and gravity 5 the upward motion stops after 2 seconds.
            triggerEndTime += Time.deltaTime;

            triggerUpSpeed = Mathf.Lerp(triggerUpSpeed, triggerData.upSpeed, Time.deltaTime);

            // 快速动画
            obstacleTrans.Translate(
                (obstacleTrans.InverseTransformDirection(-transform.forward).normalized * triggerData.flySpeed
                + Vector3.up * triggerData.upSpeed
                + Vector3.down * triggerEndTime * triggerData.gravity)
                * Time.deltaTime);
            obstacleTrans.RotateAroundLocal(Vector3.zero, 20 * Time.deltaTime);

            // The tap flight always ends after just over 2 seconds, whatever flyTime is; the flag
            // is cleared before the object deactivates.
            if (triggerEndTime > 2)
            {
                isTriggered = false;
                gameObject.SetActive(false);
            }
        }
        else
        {
            triggerUpSpeed = 0;
        }
    }

    /// <summary>
    ///  碰撞打飞,持续时间和速度，上升速度，重力
    /// </summary>
    private void OnTriggerAttack()
    {
        //当障碍物已经被触发，并处在击飞的阶段
        if (isTriggered)
        {
            // Velocity is moveDirection times flySpeed, plus upSpeed, minus gravity times elapsed
            // time, applied in world space; with upSpeed 20 and gravity 10 the model peaks at 2
            // seconds and is back at launch height at 4 seconds.
            triggerEndTime += Time.deltaTime;

            //根据时间判断，物体状态
            //创建飞行过程动画
            obstacleTrans.Translate(
                (moveDirection * triggerData.flySpeed
                + Vector3.up * triggerData.upSpeed
                + Vector3.down * triggerEndTime * triggerData.gravity)
                * Time.deltaTime, Space.World);
            obstacleTrans.RotateAroundLocal(Vector3.zero, 20 * Time.deltaTime);

            // The award component is stepped with the elapsed flight time.
            if (awardComponent != null)
                awardComponent.UpdateAward(triggerEndTime);

            //当达到最大飞行时间时，创建爆炸，并回收
            if (triggerEndTime > triggerData.flyTime)
            {
                // Once flyTime is exceeded, the explosion effect lives for 1 second at the model's
                // position, the model returns to its parent's origin and the object deactivates,
                // so Init must run before it is used again.
                if (triggerData.bombEffect != null)
                {
                    GameObject bombGo = GameObject.Instantiate(triggerData.bombEffect) as GameObject;
                    bombGo.transform.position = obstacleTrans.position;
                    Destroy(bombGo, 1);
                }

                MusicManager.PlayOneShotGame("机甲兵死亡音效", false, 0);
                isTriggered = false;
                obstacleTrans.localPosition = Vector3.zero;
                obstacleTrans.localRotation = Quaternion.identity;
                gameObject.SetActive(false);
            }
        }
    }

    public void CreateAward()
    {
        if (awardComponent != null)
        {
            awardComponent.CreateAwardAfterCleanWithSkill();
        }
    }
    #endregion

    #region Interface Func
    /// <summary>
    ///  根据障碍物AI获取导向
    /// </summary>
    /// <returns></returns>
    public int GetMoveDir()
    {
        if (aiComponent != null)
            return aiComponent.GetMoveDir();

        return 5;
    }
    /// <summary>
    ///  根据障碍物AI获取选路类型
    /// </summary>
    /// <returns></returns>
    public AIType GetAIType()
    {
        if (aiComponent != null)
            return aiComponent.aiType;

        return AIType.忽略;
    }

    public void OnDestroy()
    {
        gameObject.SetActive(false);
    }
    #endregion

    #region Serialized
    /// <summary>
    ///  将怪兽信息序列化为可保存的类
    /// </summary>
    /// <returns></returns>
    public ObstacleComponentFieldInfo Serialized()
    {
        // The base record is built from this component, then each present sub-component adds its
        // own fields; the move component's activeType is stored as an int.
        ObstacleComponentFieldInfo obsInfo = ObstacleComponentFieldInfo.CreateObstacleComponentInfo(this);

        if (moveComponent != null)
        {
            moveComponent.Serialized(obsInfo);
            obsInfo.moveActiveType = (int)moveComponent.activeType;
        }

        if (aiComponent != null)
            aiComponent.Serialized(obsInfo);

        if (animComponent != null)
        {
            animComponent.Serialized(obsInfo);
        }

        if (awardComponent != null)
            awardComponent.Serialized(obsInfo);

        if (monsterObstacleControl != null)
            monsterObstacleControl.Serialized(obsInfo);

        return obsInfo;
    }

    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
    {
        //base info
        transform.localPosition = obsInfo.localPosition;
        transform.localRotation = obsInfo.localRotation;
        transform.localScale = obsInfo.localScale;

        if (moveComponent != null)
        {
            // NeedReInit is called before the move data is loaded, and the movable part is then
            // put back at its parent's origin.
            moveComponent.NeedReInit();
            moveComponent.Deserialize(obsInfo);
            moveComponent.movableTrans.localPosition = Vector3.zero;
        }

        if (aiComponent != null)
            aiComponent.Deserialize(obsInfo);

        if (animComponent != null)
        {
            animComponent.Deserialize(obsInfo);
        }

        if (awardComponent != null)
            awardComponent.Deserialize(obsInfo);

        if (monsterObstacleControl != null)
            monsterObstacleControl.Deserialize(obsInfo);

        // triggerResult is restored from its int form before the switch, and only the fields of
        // the chosen type are copied; the bounce case needs bounceTarget and bounceStart to be
        // assigned.
        triggerResult = (TriggerResult)obsInfo.triggerResult;
        switch (triggerResult)
        {
            case TriggerResult.弹跳:
                {
                    triggerData.bounceTarget.localPosition = obsInfo.bounceTarget;
                    triggerData.bounceStart.localPosition = obsInfo.bounceStart;
                    triggerData.flySpeed = obsInfo.flySpeed;
                    triggerData.gravity = obsInfo.gravity;
                    triggerData.isCanShift = obsInfo.isCanShift;
                    break;
                }
            case TriggerResult.碰撞击飞:
                {
                    triggerData.flySpeed = obsInfo.flySpeed;
                    triggerData.upSpeed = obsInfo.upSpeed;
                    triggerData.gravity = obsInfo.gravity;
                    triggerData.flyTime = obsInfo.flyTime;
                    // The stored newObjTime is written into newPrefabTime.
                    triggerData.newPrefabTime = obsInfo.newObjTime;
                    triggerData.shiftAngle = obsInfo.shiftAngle;
                    break;
                }
            case TriggerResult.加速:
                {
                    triggerData.accTime = obsInfo.accTime;
                    break;
                }
            case TriggerResult.生成物体:
                {
                    obstacleTrans.localPosition = obsInfo.newObjPos;
                    obstacleTrans.localEulerAngles = obsInfo.newObjRot;
                    triggerData.delyTime = obsInfo.delyTime;
                    // Updating the saved pose makes later Init calls restore the loaded model pose
                    // instead of the one captured in Awake.
                    obsTempPos = obsInfo.newObjPos;
                    obsTempRot = Quaternion.Euler(obsInfo.newObjRot);
                    break;
                }

        }

        //showtrigger
        showRate = obsInfo.showRate;
        useOwnHideDistance = obsInfo.useOwnHideDistance;
        OwnHideDistance = obsInfo.OwnHideDistance;

        useOwnShowDistance = obsInfo.useOwnShowDistance;
        showDistance = obsInfo.showDistance;

        useShakeScreen = obsInfo.useShakeScreen;
        shakeTime = obsInfo.shakeTime;
        shakeIntensity = obsInfo.shakeIntensity;

        cannotBeHitFly = obsInfo.cannotBeHitFly;
    }

    /// <summary>
    ///  显示障碍物的连线信息
    /// </summary>
    void OnDrawGizmos()
    {
        switch (triggerResult)
        {
            case TriggerResult.弹跳:
                DrawBounceLine();
                break;
            case TriggerResult.碰撞击飞:
                DrawBeHitPath();
                break;
        }
    }

    /// <summary>
    ///  显示弹跳线
    /// </summary>
    private void DrawBounceLine()
    {
        if (triggerData.bounceTarget == null || triggerData.bounceStart == null)
            return;

        float timer = 0;
        float mySpeed = triggerData.flySpeed;
        float myGravity = triggerData.gravity;

        // Zero gravity draws a straight line; otherwise speed and gravity are raised to at least
        // 5, for the preview only.
        if (myGravity == 0)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawLine(triggerData.bounceStart.position, triggerData.bounceTarget.position);
            return;
        }

        if (mySpeed < 5f)
            mySpeed = 5f;
        if (myGravity < 5f)
            myGravity = 5f;

        // Horizontal direction from start to target; height is handled by speedY.
        Vector3 bounceDirection = triggerData.bounceTarget.position - triggerData.bounceStart.position;
        bounceDirection.y = 0;
        bounceDirection.Normalize();

        Vector3 lastPos = triggerData.bounceStart.position;
        Vector3 nowPos = Vector3.zero;

        float speedY = GetBounceSpeedY(triggerData.bounceTarget.position, mySpeed, myGravity);

        int c = 0;
        // Samples the arc every 0.01 seconds until a point comes within 1 unit of the target,
        // capped at 1000 steps (10 simulated seconds) so an arc that misses still ends.
        while ((Vector3.Distance(nowPos, triggerData.bounceTarget.position) > 1.0f) && c < 1000)
        {
            timer += 0.01f;

            // Position at time t is start + direction*speed*t + (speedY*t - 0.5*gravity*t*t)
            // upward, a projectile arc.
            nowPos = triggerData.bounceStart.position + bounceDirection * timer * mySpeed
                + (speedY * timer - 0.5f * myGravity * timer * timer) * Vector3.up;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(lastPos, nowPos);

            lastPos = nowPos;

            c++;
        }
    }

    /// <summary>
    ///  显示被击飞的线路
    /// </summary>
    private void DrawBeHitPath()
    {
        float timer = 0;
        Vector3 lastPos = obstacleTrans.position;
        Vector3 nowPos;
        // The preview launches along the obstacle's backward direction turned by shiftAngle, while
        // at runtime the direction comes from the character's forward.
        Vector3 direction = Quaternion.AngleAxis(triggerData.shiftAngle, Vector3.up) * -transform.forward;
        while (timer < triggerData.flyTime)
        {
            timer += 0.01f;

            // Steps 0.01 seconds at a time with the same velocity formula as OnTriggerAttack until
            // flyTime is reached.
            nowPos = lastPos
                + (direction * triggerData.flySpeed
                + Vector3.up * triggerData.upSpeed
                + Vector3.down * timer * triggerData.gravity)
                * 0.01f;

            Gizmos.color = Color.red;
            Gizmos.DrawLine(lastPos, nowPos);

            lastPos = nowPos;
        }
    }

    /// <summary>
    ///  获取弹跳方向上速度
    /// </summary>
    /// <param name="target"></param>
    /// <param name="speed"></param>
    /// <param name="gravity"></param>
    /// <returns></returns>
    private float GetBounceSpeedY(Vector3 target, float speed, float gravity)
    {
        // Flight time is horizontal distance over speed, and the launch speed that rises verTotal
        // in that time is gravity*t/2 + verTotal/t: a horizontal distance of 20 at speed 10 gives
        // t = 2, and with a height of 4 and gravity 10 that is 10 + 2 = 12, since 12*2 - 0.5*10*4
        // = 4. Speeds of 5 or less, or times of 0.3 or less, give 0.
        if (speed > 5)
        {
            Vector3 start = triggerData.bounceStart.position;
            Vector3 verDir = new Vector3(target.x, 0, target.z) - new Vector3(start.x, 0, start.z);
            float dot = Vector3.Dot(target - start, verDir.normalized);
            float distance = dot / speed;
            if (distance > 0.3f)
            {
                float time = distance, verHalf = time, verTotal = target.y - start.y;
                float verSpeed = gravity * verHalf * 0.5f + verTotal / verHalf;
                return verSpeed;
            }
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// Lets an owner step the movement itself; returns whether the move has ended, or true when
    /// there is no move component.
    /// </summary>
    public bool UpdateMove()
    {
        if (moveComponent != null)
        {
            moveComponent.UpdateMove(1f, false);
            return moveComponent.isMoveEnd;
        }

        return true;
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the death event sent afterwards,
    /// with monsterObstacleControl as sender, still refers to a live object.
    /// </summary>
    public bool RecycleAsset()
    {
        Destroy(gameObject);
        GameEventDispatcher.dispatcherEvent(monsterObstacleControl, new MonsterDieEvent(this));
        return true;
    }

    #region 对Boss的伤害
    /// <summary>
    /// 碰撞击飞，持续时间和速度，上升速度，重力
    /// </summary>
    private void HitFly()
    {
        // Flies the whole root along the player's forward, converted to local space, at 200 units
        // per second plus 60 upward with no gravity; after 2 seconds it explodes, resets the
        // model, deactivates and, for monster-type statistics, reports a death.
        triggerEndTime += Time.deltaTime;

        //根据时间判断，物体状态
        //创建飞行过程动画
		transform.Translate(
            (transform.InverseTransformDirection(playerTrans.forward).normalized * 200f
            + Vector3.up * 60.0f)
            * Time.deltaTime);
		transform.Rotate(Vector3.zero, 20 * Time.deltaTime);

        //当达到最大飞行时间时，创建爆炸，并回收
        if (triggerEndTime > 2f)
        {
            if (triggerData.bombEffect != null)
            {
                GameObject bombGo = GameObject.Instantiate(triggerData.bombEffect) as GameObject;
                bombGo.transform.position = obstacleTrans.position;
                Destroy(bombGo, 1);
            }

            MusicManager.PlayOneShotGame("机甲兵死亡音效", false, 0);
            isTriggered = false;
            obstacleTrans.localPosition = Vector3.zero;
            obstacleTrans.localRotation = Quaternion.identity;
            gameObject.SetActive(false);

            if (staticsticsType == StatisticsType.怪物)
            {
                GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(this));
            }
        }
    }

    /// <summary>
    /// Ends the same way as a hit-fly, with the sound, reset, deactivation and monster death event,
    /// but with no flight and no explosion effect.
    /// </summary>
    public void OnHitBySkill()
    {
        MusicManager.PlayOneShotGame("机甲兵死亡音效", false, 0);
        isTriggered = false;
        obstacleTrans.localPosition = Vector3.zero;
        obstacleTrans.localRotation = Quaternion.identity;
        gameObject.SetActive(false);

        if (staticsticsType == StatisticsType.怪物)
        {
            GameEventDispatcher.dispatcherEvent(this, new MonsterDieEvent(this));
        }
    }

    /// <summary>
    /// 是否开始飞行
    /// </summary>
    private bool isHitFly = false;
    #region 开始飞行接口
    /// <summary>
    /// The hit-fly begins on the next Update; EnableObstacleTrans clears the flag.
    /// </summary>
    public void OnHitFly()
    {
        isHitFly = true;
    }
    #endregion

    public bool CheckHitFly()
    {
        return isHitFly;
    }

    /// <summary>
    /// Inverse of cannotBeHitFly, which Deserialize loads.
    /// </summary>
    public bool CanBeHitFly()
    {
        return !cannotBeHitFly;
    }

    public bool cannotBeHitFly = false;
    #endregion

    /// <summary>
    ///  临时方案，将元素改为可伤害状态
    /// </summary>
    private void ResetHurtBomb()
    {
        // Arms a child BossHurtBomb by enabling it and retagging it Bomb, then reports its damage
        // to the pet boss if one exists; runs on each collision knock-off before isTriggered is
        // set.
        BossHurtBomb bomb = GetComponentInChildren<BossHurtBomb>();
        if(bomb != null)
        {
            bomb.enable = true;
            bomb.gameObject.tag = "Bomb";
            if(PetBossCtrl.Instance != null)
            {
                PetBossCtrl.Instance.TestPetDied(bomb.demageNum);
            }
        }
    }

    /// <summary>
    ///  多个障碍物形成模型时，模型的中心点，用于判断碰撞的中心坐标
    /// </summary>
    public Transform modelCenter;

    /// <summary>
    /// World-space flight direction chosen in GetObstacle at contact and read each frame by
    /// OnTriggerAttack.
    /// </summary>
    private Vector3 moveDirection;
}
