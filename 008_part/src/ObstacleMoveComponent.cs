/*
 * Moves an obstacle or monster's movable transform in one of several modes, handing the motion to
 * one attribute object per mode and keeping on the component only the choice of mode, the
 * activation state and the end-of-move handling. Reset runs Init lazily. Init keeps the attribute
 * for the current type, clears the other move attributes, binds a MonsterControl timeline if there
 * is one and hooks the end callback. An outside caller then drives UpdateMove every frame: while
 * the component is disabled it tests player distance, and once it is enabled it advances the
 * attribute and picks up its end flag. The rest copies settings to and from field-info records and
 * walks track waypoints in the editor to find where activation happens.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using MissionSystem;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ExecuteInEditMode makes Unity run this component's callbacks in edit mode as well, which is why
/// OnDrawGizmos returns early while the application is playing.
/// </summary>
[ExecuteInEditMode]
public class ObstacleMoveComponent : MonoBehaviour
{
    #region 固有属性

    public ObstacleComponent obstacle;
    /// <summary>
    /// This field, not Behaviour.enabled, is the flag UpdateMove reads to choose between advancing
    /// the movement and testing for activation; Reset and EnableActive set it.
    /// </summary>
    public bool enabled;
    /// <summary>
    /// The transform that actually moves. When it is left unset, Init takes it from the
    /// ObstacleComponent on the same object.
    /// </summary>
    public Transform movableTrans;

    /// <summary>
    /// Init sets this to the component's own transform and OnDrawGizmos falls back to it. A static
    /// obstacle with isLocal is reparented through it.
    /// </summary>
    public Transform self;
    /// <summary>
    /// Selects which attribute below is live; after Init, every other move attribute is null except
    /// for 折线移动's, so calls for another type's attribute must check for null.
    /// </summary>
    public ObstacleMoveType type;
    [HideInInspector]
    public MoveObstacleAttribute moveObstacleAttribute;
    [HideInInspector]
    public WaveObstacleAttribute waveObstacleAttribute;
    [HideInInspector]
    public SplineObstacleAttribute splineObstacleAttribute;
    public MoveToTargetAttribute move2TargetAttribute;
    [HideInInspector]
    public CircleAttribute circleAttribute;

   [HideInInspector]
    public LineMoveObstacleAttribute lineMoveObstacleAttribute;

   [HideInInspector]
   public SplineCameraAttribute splineCameraAttribute;

    /// <summary>
    /// Checked in two places: OnMoveEnd when an attribute reports the end, and UpdateMove whenever
    /// isMoveEnd is set.
    /// </summary>
    public bool needDestroyWhenMoveEnd;
    /// <summary>
    /// 无 starts moving at once, 主角距离 waits for the distance checks in UpdateMove, and 主角碰撞 or 障碍碰撞
    /// wait for OnTriggerEnter.
    /// </summary>
    public ActiveType activeType;
    /// <summary>
    /// Only read for 静态障碍: Reset then parents the object to the player's transform.
    /// </summary>
    public bool isLocal;
    /// <summary>
    /// Guards Reset so that Init runs once; NeedReInit clears it to force another Init.
    /// </summary>
    private bool isInit = false;
    float lifetime = 0;

    /// <summary>
    /// Cached lazily in Init. Its timeline is handed to the attributes, and UpdateMove recycles
    /// through it.
    /// </summary>
    private MonsterControl monsterControl;

    #endregion

    /// <summary>
    /// Takes effect on the next Reset or EnableActive call, which runs Init again and so rebinds
    /// the attribute, the timeline and the callbacks.
    /// </summary>
    public void NeedReInit()
    {
        this.isInit = false;
    }

    #region 初始化参数

    public void Init()
    {

        lifetime = 0;
        self = transform;
        // playerTrans is static, so this assignment is shared by every instance;
        // PlayerControl.Instance must already exist when Init runs.
        playerTrans = PlayerControl.Instance.transform;

        if (movableTrans == null)
        {
            // Needs an ObstacleComponent on the same GameObject, otherwise this dereferences null.
            movableTrans = GetComponent<ObstacleComponent>().obstacleTrans;
        }

        if (monsterControl == null)
        {
            monsterControl = GetComponent<MonsterControl>();
        }

        // Each case calls Init on the attribute for the current type, so that attribute must
        // already be non-null, and then drops every other move attribute. 静态障碍 and 主相机曲线移动 have no
        // case and leave all attributes as they are.
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.Init(self, movableTrans);
                waveObstacleAttribute = null;
                splineObstacleAttribute = null;
                move2TargetAttribute = null;
                circleAttribute = null;
                lineMoveObstacleAttribute = null;
                // When a MonsterControl on the same object has a timeline, the attribute is told
                // to follow it; otherwise useTimeline is cleared so a stale timeline from an
                // earlier Init is not used.
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    moveObstacleAttribute.timeline = monsterControl.timeline;
                    moveObstacleAttribute.useTimeline = true;
                }
                else
                    moveObstacleAttribute.useTimeline = false;
                break;
            case ObstacleMoveType.原地漂浮:
                waveObstacleAttribute.Init(self, movableTrans);
                moveObstacleAttribute = null;
                splineObstacleAttribute = null;
                move2TargetAttribute = null;
                circleAttribute = null;
                lineMoveObstacleAttribute = null;
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    waveObstacleAttribute.timeline = monsterControl.timeline;
                    waveObstacleAttribute.useTimeline = true;
                }
                else
                    waveObstacleAttribute.useTimeline = false;
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.Init(self, movableTrans);
                moveObstacleAttribute = null;
                waveObstacleAttribute = null;
                move2TargetAttribute = null;
                circleAttribute = null;
                lineMoveObstacleAttribute = null;
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    splineObstacleAttribute.timeline = monsterControl.timeline;
                    splineObstacleAttribute.useTimeline = true;
                }
                else
                    splineObstacleAttribute.useTimeline = false;
                break;
            case ObstacleMoveType.向目标移动:
                move2TargetAttribute.Init(self, movableTrans);
                moveObstacleAttribute = null;
                waveObstacleAttribute = null;
                splineObstacleAttribute = null;
                circleAttribute = null;
                lineMoveObstacleAttribute = null;
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    move2TargetAttribute.timeline = monsterControl.timeline;
                    move2TargetAttribute.useTimeline = true;
                }
                else
                    move2TargetAttribute.useTimeline = false;
                break;
            case ObstacleMoveType.圆形移动:
                move2TargetAttribute = null;
                moveObstacleAttribute = null;
                waveObstacleAttribute = null;
                splineObstacleAttribute = null;
                lineMoveObstacleAttribute = null;
                circleAttribute.Init(self, movableTrans);
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    circleAttribute.timeline = monsterControl.timeline;
                    circleAttribute.useTimeline = true;
                }
                else
                    circleAttribute.useTimeline = false;
                break;
            case ObstacleMoveType.折线移动:
                lineMoveObstacleAttribute.Init(self, movableTrans);
                move2TargetAttribute = null;
                moveObstacleAttribute = null;
                waveObstacleAttribute = null;
                splineObstacleAttribute = null;
                circleAttribute = null;
                if (monsterControl != null && monsterControl.timeline != null)
                {
                    lineMoveObstacleAttribute.timeline = monsterControl.timeline;
                    lineMoveObstacleAttribute.useTimeline = true;
                }
                else
                    lineMoveObstacleAttribute.useTimeline = false;
                break;
        }

        // Runs after the attributes are pruned, so overrides such as MonsterAttackMoveComponent
        // see only the live one; the end callback is hooked after that.
        Inited();
        SetMoveEndCallBack();
    }

    #endregion

    /// <summary>
    /// Only 两点移动 and 曲线移动 accept a per-step callback; for every other type the callback is dropped
    /// without notice.
    /// </summary>
    public void SetMoveCallBack(CallBack_Vector3 moveCallBack)
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.SetMoveCallBac(moveCallBack);
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.SetMoveCallBac(moveCallBack);
                break;
        }
    }

    /// <summary>
    /// Forwards to the attribute, unlike SetMoveFinishCallBack below, which stores the callback on
    /// this component; again only 两点移动 and 曲线移动 use it.
    /// </summary>
    public void SetFinishCallBack(CallBack_Void finishCallBack)
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.SetMoveFinishCallBack(finishCallBack);
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.SetMoveFinishCallBack(finishCallBack);
                break;
        }
    }

    /// <summary>
    /// Invoked by UpdateMove on every enabled frame for 静态障碍, not once.
    /// </summary>
    public CallBack_Void finishCallBack;

    public void SetMoveFinishCallBack(CallBack_Void _finishCallBack)
    {
        this.finishCallBack = _finishCallBack;
    }

    /// <summary>
    /// Wires OnMoveEnd into the attribute. Only 两点移动 and 曲线移动 report an end this way; 折线移动 ends
    /// only through the isMoveEnd flag read in UpdateMove.
    /// </summary>
    public void SetMoveEndCallBack()
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.SetMoveEndCallBack(OnMoveEnd);
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.SetMoveEndCallBack(OnMoveEnd);
                break;
        }
    }

    /// <summary>
    /// Called by the attribute when its path completes. A monster is counted as dead and recycled;
    /// any other object is destroyed outright.
    /// </summary>
    private void OnMoveEnd()
    {
        if (needDestroyWhenMoveEnd)
        {
            var monster = gameObject.GetComponent<MonsterControl>();
            if(monster != null)
            {
                monster.AddDieCount();
                monster.RecycleAsset();
            }else
            {
                Destroy(gameObject);
            }
              
        }
    }

    /// <summary>
    /// Hook for subclasses, called near the end of Init after the live attribute is set up and
    /// before the end callback is attached.
    /// </summary>
    public virtual void Inited()
    {
    }

    /// <summary>
    /// Entry point for starting or restarting a move. It runs Init the first time, resets the live
    /// attribute, restores the pose and decides whether movement starts now or waits for
    /// activation.
    /// </summary>
    public void Reset(bool resetPos = true)
    {
        if (isInit == false)
        {
            Init();
            isInit = true;
        }

        // 向目标移动 and 静态障碍 have no attribute reset here.
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                
                moveObstacleAttribute.Reset();
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.Reset();
                break;
            case ObstacleMoveType.原地漂浮:
                waveObstacleAttribute.Reset();
                break;
            case ObstacleMoveType.圆形移动:
                circleAttribute.Reset();
                break;
            case ObstacleMoveType.折线移动:
                lineMoveObstacleAttribute.Reset();
                break;
        }

        if (resetPos)
        {
            // The other moving types snap the movable transform back to its parent's origin; 两点移动
            // and 静态障碍 keep their current local pose.
            if (type != ObstacleMoveType.静态障碍 && type != ObstacleMoveType.两点移动)
            {
                movableTrans.localPosition = Vector3.zero;
                movableTrans.localRotation = Quaternion.identity;
            }
        }

        // Example: 曲线移动 with 主角距离 ends up disabled and waits for activation, while 圆形移动 with 主角距离
        // is enabled at once, because only the three path types can wait.
        if (activeType == ActiveType.无)
        {
            enabled = true;
        }
        else if (type == ObstacleMoveType.两点移动 || type == ObstacleMoveType.曲线移动 ||
                 type == ObstacleMoveType.折线移动)
        {
            enabled = false;
        }
        else
        {
            enabled = true;
        }


        // A static obstacle counts as already finished, so when needDestroyWhenMoveEnd is set, the
        // next UpdateMove recycles it.
        if (type == ObstacleMoveType.静态障碍)
        {
            if (isLocal)
            {
                this.self.parent = PlayerControl.Instance.trans;
            }

            isMoveEnd = true;
        }
        else
            isMoveEnd = false;
    }

    /// <summary>
    /// Shared by all instances. It is filled by Init, or lazily at the end of UpdateMove, and the
    /// distance checks skip while it is null.
    /// </summary>
    public static Transform playerTrans = null;

    /// <summary>
    /// Set by UpdateMove from the 两点移动, 曲线移动 and 折线移动 attributes, and by Reset for 静态障碍; the other
    /// types never set it true.
    /// </summary>
    public bool isMoveEnd = false;

    /// <summary>
    /// Meant to be called every frame by the owner. speedPercent scales the attribute's speed and
    /// isMoveBack reverses it for the types that accept them.
    /// </summary>
    public void UpdateMove(float speedPercent = 1f, bool isMoveBack = false)
    {
        // This repeats on every call while the state holds, and unlike OnMoveEnd it does nothing
        // when there is no MonsterControl.
        if (isMoveEnd && needDestroyWhenMoveEnd)
        {
            if (monsterControl != null)
            {
                monsterControl.RecycleAsset();
            }
        }
        else
        {

            // The enabled branch moves the obstacle; the disabled branch only tests whether it
            // should start.
            if (enabled)
            {
                switch (type)
                {
                    // Only 两点移动, 曲线移动 and 折线移动 copy the attribute's end flag back, so only those
                    // three can trigger the recycle above.
                    case ObstacleMoveType.两点移动:
                        moveObstacleAttribute.UpdateMove(speedPercent, isMoveBack);
                        isMoveEnd = moveObstacleAttribute.isMoveEnd;
                        break;
                    case ObstacleMoveType.原地漂浮:
                        waveObstacleAttribute.UpdateMove();
                        break;
                    case ObstacleMoveType.曲线移动:
                        splineObstacleAttribute.UpdateMove(speedPercent, isMoveBack);
                        isMoveEnd = splineObstacleAttribute.isMoveEnd;
                        break;
                    case ObstacleMoveType.向目标移动:
                        move2TargetAttribute.UpdateMove(speedPercent);
                        break;
                    case ObstacleMoveType.圆形移动:
                        circleAttribute.UpdateMove(speedPercent);
                        break;
                    case ObstacleMoveType.折线移动:
                        lineMoveObstacleAttribute.UpdateMove(speedPercent);
                        isMoveEnd = lineMoveObstacleAttribute.isMoveEnd;
                        break;
                    case ObstacleMoveType.静态障碍:
                        if (finishCallBack != null)
                            finishCallBack();
                        break;
                }
            }
            else if (playerTrans != null && activeType == ActiveType.主角距离)
            {
                // Reset leaves every type other than the three path types enabled, so normally
                // only those three wait in this branch.
                switch (type)
                {
                    case ObstacleMoveType.两点移动:

                        // On a reversed ground the comparison flips: activation happens once the
                        // obstacle's distance along the player's forward axis grows past
                        // ActiveDistance instead of dropping below it.
                        if (GroundManager.Instance.isReverse)
                        {
                            if (moveObstacleAttribute.useRealDistance)
                            {
                                CheckActive(moveObstacleAttribute.ActiveDistance, true);
                            }
                            else
                            {
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) >
                                    moveObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }
                        else
                        {
                            if (moveObstacleAttribute.useRealDistance)
                            {
                                CheckActive(moveObstacleAttribute.ActiveDistance, false);
                            }
                            else
                            {
                                // Projected, not straight-line, distance. Example: ActiveDistance
                                // 30 with the obstacle 40 ahead along the player's forward gives
                                // 40 < 30, false; at 25 ahead it activates.
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) <
                                    moveObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }

                        break;
                    case ObstacleMoveType.曲线移动:

                        if (GroundManager.Instance.isReverse)
                        {
                            if (splineObstacleAttribute.useRealDistance)
                            {
                                CheckActive(splineObstacleAttribute.ActiveDistance, true);
                            }
                            else
                            {
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) >
                                    splineObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }
                        else
                        {
                            if (splineObstacleAttribute.useRealDistance)
                            {
                                CheckActive(splineObstacleAttribute.ActiveDistance, false);
                            }
                            else
                            {
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) <
                                    splineObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }

                        break;
                    case ObstacleMoveType.折线移动:

                        if (GroundManager.Instance.isReverse)
                        {
                            if (lineMoveObstacleAttribute.useRealDistance)
                            {
                                CheckActive(lineMoveObstacleAttribute.ActiveDistance, true);
                            }
                            else
                            {
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) >
                                    lineMoveObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }
                        else
                        {
                            if (lineMoveObstacleAttribute.useRealDistance)
                            {
                                CheckActive(lineMoveObstacleAttribute.ActiveDistance, false);
                            }
                            else
                            {
                                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) <
                                    lineMoveObstacleAttribute.ActiveDistance)
                                    EnableActive();
                            }
                        }

                        break;
                    // 原地漂浮 has no distance activation, so it stays idle here until some other
                    // caller enables it.
                    case ObstacleMoveType.原地漂浮:

                        break;
                }
            }

            // Fills the shared player transform if Init has not set it yet, so the distance checks
            // can work from the next call on.
            if (playerTrans == null)
                playerTrans = PlayerControl.Instance.trans;
        }
    }

    /// <summary>
    /// Straight-line activation test. The sign of distance picks the side (positive means the
    /// obstacle is ahead of the player's forward, negative means behind), and isReverse flips
    /// between "closer than" and "farther than"; squaring drops the sign.
    /// </summary>
    private void CheckActive(float distance, bool isReverse)
    {
        if (isReverse)
        {
            // Reversed and ahead: activate once the obstacle is farther than distance.
            if (distance > 0)
            {
                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) > 0)
                {
                    if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) >
                        distance * distance)
                    {
                        EnableActive();
                    }
                }
            }
            else
            {
                // Reversed and behind: activate while the obstacle is closer than |distance|.
                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) < 0)
                {
                    if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) <
                        distance * distance)
                    {
                        EnableActive();
                    }
                }
            }
        }
        else
        {
            if (distance > 0)
            {
                // Example: distance 20 with the obstacle ahead and 15 units away gives 225 < 400,
                // so it activates; at 25 units away, 625 < 400 fails.
                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) > 0)
                {
                    if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) <
                        distance * distance)
                    {
                        EnableActive();
                    }
                }
            }
            else
            {
                // Normal and behind: activate only once the obstacle is farther than |distance|
                // behind the player.
                if (Vector3.Dot(movableTrans.position - playerTrans.position, playerTrans.forward) < 0)
                {
                    if (Vector3.SqrMagnitude(movableTrans.position - playerTrans.position) >
                        distance * distance)
                    {
                        EnableActive();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The order matters: Reset may clear enabled for path types waiting on activation, and the
    /// assignment after it forces the move to start. Reset also snaps the pose back, because
    /// resetPos defaults to true.
    /// </summary>
    public void EnableActive()
    {
        Reset();
        enabled = true;
    }

    /// <summary>
    /// Only the collision activation types respond. For this callback to fire, Unity must see a
    /// trigger collider and a rigidbody on one side of the contact.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Player"))
        {
            if (activeType == ActiveType.主角碰撞)
            {
                EnableActive();
            }
        }

        if (collider.CompareTag("Obstacle"))
        {
            if (activeType == ActiveType.障碍碰撞)
            {
                EnableActive();
            }
        }
    }

    /// <summary>
    /// After Init only 向目标移动 keeps a non-null move2TargetAttribute, so for other types the target
    /// is ignored.
    /// </summary>
    public void SetMoveTarget(Transform target)
    {
        if (move2TargetAttribute != null)
        {
            move2TargetAttribute.target = target;
        }
    }

    /// <summary>
    /// 两点移动 goes through the Speed property and the other three through a speed field; 原地漂浮, 圆形移动
    /// and 静态障碍 ignore the call.
    /// </summary>
    public void SetMoveSpeed(float speed)
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.Speed = speed;
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.speed = speed;
                break;
            case ObstacleMoveType.向目标移动:
                move2TargetAttribute.speed = speed;
                break;
            case ObstacleMoveType.折线移动:
                lineMoveObstacleAttribute.speed = speed;
                break;
        }
    }

    /// <summary>
    /// Writes the shared fields first, then lets the live attribute add its own; 原地漂浮, 圆形移动, 向目标移动
    /// and 静态障碍 store only the shared fields.
    /// </summary>
    public void Serialized(ObstacleComponentFieldInfo fieldInfo)
    {
        fieldInfo.moveType = (int)type;
        fieldInfo.moveActiveType = (int)activeType;
        fieldInfo.needDestroyWhenMoveEnd = needDestroyWhenMoveEnd;
        fieldInfo.isLocal = isLocal;
        switch (type)
        {
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute.Serialized(fieldInfo);

                // For player-collision activation the trigger volume is saved as well; the
                // triggerTarget must carry a BoxCollider, because its center and size are read
                // directly.
                if (activeType == ActiveType.主角碰撞)
                {
                    fieldInfo.triggerTargetInfo = new TriggerTargetInfo();
                    fieldInfo.triggerTargetInfo.localPosition = splineObstacleAttribute.triggerTarget.localPosition;
                    fieldInfo.triggerTargetInfo.localRotation = splineObstacleAttribute.triggerTarget.localRotation;
                    fieldInfo.triggerTargetInfo.localScale = splineObstacleAttribute.triggerTarget.localScale;
                    fieldInfo.triggerTargetInfo.center =
                        splineObstacleAttribute.triggerTarget.GetComponent<BoxCollider>().center;
                    fieldInfo.triggerTargetInfo.size =
                        splineObstacleAttribute.triggerTarget.GetComponent<BoxCollider>().size;
                }

                break;
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute.Serialized(fieldInfo);

                if (activeType == ActiveType.主角碰撞)
                {
                    fieldInfo.triggerTargetInfo = new TriggerTargetInfo();
                    fieldInfo.triggerTargetInfo.localPosition = moveObstacleAttribute.triggerTarget.localPosition;
                    fieldInfo.triggerTargetInfo.localRotation = moveObstacleAttribute.triggerTarget.localRotation;
                    fieldInfo.triggerTargetInfo.localScale = moveObstacleAttribute.triggerTarget.localScale;
                    fieldInfo.triggerTargetInfo.center =
                        moveObstacleAttribute.triggerTarget.GetComponent<BoxCollider>().center;
                    fieldInfo.triggerTargetInfo.size =
                        moveObstacleAttribute.triggerTarget.GetComponent<BoxCollider>().size;
                }

                break;
            case ObstacleMoveType.折线移动:
                lineMoveObstacleAttribute.Serialized(fieldInfo);

                break;
            // 主相机曲线移动 uses splineCameraAttribute, which Init never sets up or clears.
            case ObstacleMoveType.主相机曲线移动:
                splineCameraAttribute.Serialized(fieldInfo);
                break;
        }
    }

    /// <summary>
    /// Builds a MoveComponentFieldInfo from this component; the Deserialize overload that takes
    /// that type applies it back.
    /// </summary>
    public MoveComponentFieldInfo Serialized()
    {
        return MoveComponentFieldInfo.CreateFieldInfo(this);
    }

    /// <summary>
    /// Restores type and settings in place, creating the attribute only if it is missing and
    /// leaving the other attributes untouched. isInit is not cleared, so an already initialised
    /// component keeps its old Init bindings until NeedReInit.
    /// </summary>
    public void Deserialize(ObstacleComponentFieldInfo obsInfo)
    {
        type = (ObstacleMoveType)obsInfo.moveType;
        activeType = (ActiveType)obsInfo.moveActiveType;
        needDestroyWhenMoveEnd = obsInfo.needDestroyWhenMoveEnd;
        isLocal = obsInfo.isLocal;
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                if (moveObstacleAttribute == null)
                {
                    moveObstacleAttribute = new MoveObstacleAttribute();
                }

                moveObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleMoveType.曲线移动:
                if (splineObstacleAttribute == null)
                {
                    splineObstacleAttribute = new SplineObstacleAttribute();
                }

                splineObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleMoveType.折线移动:
                if (lineMoveObstacleAttribute == null)
                {
                    lineMoveObstacleAttribute = new LineMoveObstacleAttribute();
                }

                lineMoveObstacleAttribute.Deserialize(obsInfo, transform);
                break;
            case ObstacleMoveType.主相机曲线移动:
                    if (splineCameraAttribute == null)
                    {
                        splineCameraAttribute = new SplineCameraAttribute();
                    }
                    splineCameraAttribute.Deserialize(obsInfo, transform);
                break;
        }
    }

    /// <summary>
    /// Delegates all field mapping to the field-info object.
    /// </summary>
    public void Deserialize(MoveComponentFieldInfo fieldInfo)
    {
        fieldInfo.SetFieldInfoData(this, transform);
    }

    /// <summary>
    /// Editor helper that finds the track point at which activation would trigger. It samples the
    /// parent segment's waypoint polyline in 0.01 steps and returns Vector3.zero when there is no
    /// segment, no waypoints or no match.
    /// </summary>
    public Vector3 DrawActivePoint(float activeDistance, bool userealdistance)
    {
        var seg = transform.GetComponentInParent<SegmentGeneratorEditorBehavior>();
        if (seg != null)
        {
            // The parent segment's name must contain an underscore followed by an integer,
            // otherwise Split or int.Parse throws.
            var index = int.Parse(seg.name.Split("_"[0])[1]);
            var wps = GetWayPoints(seg);
            if (wps == null)
                return Vector3.zero;
            // wayPointDistances[i] holds the length of the leg from waypoint i-1 to i, and entry 0
            // stays 0. The waypoint array needs at least two points, because wps[1] is read below.
            wayPointDistances = new float[wps.Length];
            wayPointDistances[0] = 0;
            totalDistance = 0f;
            for (var i = 1; i < wayPointDistances.Length; i++)
            {
                wayPointDistances[i] = Vector3.Distance(wps[i - 1].ModelPosition, wps[i].ModelPosition);
                totalDistance += wayPointDistances[i];
            }

            var currentWaypointStartDistance = 0f;
            var globalDistance = 0f;
            var lastIndex = wps.Length - 1;
            // First case: a positive distance whose threshold is not reached anywhere on the
            // track, because the obstacle's projection along the first leg from its start is
            // already below activeDistance, so the search steps backward before the start.
            if (activeDistance > 0 &&
                Vector3.Dot(movableTrans.position - wps[0].ModelPosition,
                    (wps[1].ModelPosition - wps[0].ModelPosition).normalized) < activeDistance)
            {
                var backwardNormal = (wps[0].ModelPosition - wps[1].ModelPosition).normalized;
                while (globalDistance < 10000f)
                {
                    var point = wps[0].ModelPosition + backwardNormal * globalDistance;
                    // Example: projection 5 and activeDistance 30. The test is 5 + g > 30, so it
                    // returns the point about 25 units behind the first waypoint, after roughly
                    // 2500 steps; the loop gives up after 10000 units.
                    if (Vector3.Dot(movableTrans.position - point, -backwardNormal) > activeDistance)
                    {
                        return point;
                    }

                    globalDistance += 0.01f;
                }
            }
            else if (activeDistance < 0 &&
                     Vector3.Dot(movableTrans.position - wps[lastIndex].ModelPosition,
                         (wps[lastIndex].ModelPosition - wps[lastIndex - 1].ModelPosition).normalized) > activeDistance)
            {
                // Mirror case for a negative distance when the obstacle's projection past the last
                // waypoint, along the last leg, is still above activeDistance: the search steps
                // forward beyond the end of the track.
                var forwardNormal = (wps[lastIndex].ModelPosition - wps[lastIndex - 1].ModelPosition).normalized;
                while (globalDistance < 10000f)
                {
                    var point = wps[lastIndex].ModelPosition + forwardNormal * globalDistance;
                    // Example: activeDistance -10 and the obstacle 3 units past the end along that
                    // leg. The test is 3 - g < -10, so it returns the point about 13 units beyond
                    // the end.
                    if (Vector3.Dot(movableTrans.position - point, forwardNormal) < activeDistance)
                    {
                        return point;
                    }

                    globalDistance += 0.01f;
                }
            }
            else
            {
                // Otherwise the path is walked leg by leg. globalDistance runs across all legs,
                // and currentWaypointStartDistance is the running total up to the end of leg i.
                for (var i = 1; i < wayPointDistances.Length; i++)
                {
                    currentWaypointStartDistance += wayPointDistances[i];
                    var waypointIndex = i - 1;
                    var segmentNormal =
                        (wps[waypointIndex + 1].ModelPosition - wps[waypointIndex].ModelPosition)
                        .normalized;

                    while (globalDistance < currentWaypointStartDistance)
                    {
                        // Converts the global distance into an offset from the start of the
                        // current leg: leg length minus the part of the leg that is still ahead.
                        var currentPointDistance = wayPointDistances[i] -
                                                   (currentWaypointStartDistance - globalDistance);
                        var point = wps[waypointIndex].ModelPosition +
                                    segmentNormal * (currentPointDistance);
                        // With real distances, a positive value takes the first point within
                        // activeDistance in a straight line, and a negative value takes the first
                        // point that lies past the obstacle and more than |activeDistance| from
                        // it.
                        if (userealdistance)
                        {
                            if (activeDistance > 0 && Vector3.Distance(movableTrans.position, point) < activeDistance)
                            {
                                return point;
                            }
                            else if (activeDistance < 0 &&
                                     Vector3.Dot(movableTrans.position - point, segmentNormal) < 0 &&
                                     Vector3.Distance(movableTrans.position, point) > -1f * activeDistance)
                            {
                                return point;
                            }
                        }
                        else
                        {
                            // Projected distance: the first point where the obstacle's offset
                            // along the leg direction drops below activeDistance.
                            if (Vector3.Dot(movableTrans.position - point, segmentNormal) <
                                activeDistance)
                            {
                                return point;
                            }
                        }

                        globalDistance += 0.01f;
                    }
                }
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Scratch values that DrawActivePoint overwrites on every call.
    /// </summary>
    private float[] wayPointDistances;
    private float totalDistance;

    /// <summary>
    /// Flattens the waypoints of the first chunk list of a SegmentSequence into one world-space
    /// array; any other generator type yields null.
    /// </summary>
    private TrackWaypoint[] GetWayPoints(SegmentGeneratorEditorBehavior behavior)
    {
        var segment = behavior.segmentGenerator as SegmentSequence;
        if (segment == null)
            return null;
        TrackChunk[] splines = segment.chunks[0];
        List<TrackWaypoint> trackWaypoints = new List<TrackWaypoint>();
        for (int splineNum = 0; splineNum < splines.Length; splineNum++)
        {
            // Each chunk is initialised with the interpolation resolution of its track material
            // before its interpolated waypoints are read.
            splines[splineNum].Init(TrackMaterialFactory
                .Instance.GetMaterial(splines[splineNum].trackType)
                .WAYPOINT_INTERPOLATION_RESOLUTION, segment.isForceVerticalY);
            TrackWaypoint[] wayPoints = splines[splineNum].interpolatedWaypoints;
            for (var i = 0; i < wayPoints.Length; i++)
            {
                // Two transforms in turn: chunk-local to segment space by the chunk's rotation and
                // position, then to world space by the behavior's transform. The result is written
                // back into the waypoint's ModelPosition.
                wayPoints[i].ModelPosition = splines[splineNum].rotation * wayPoints[i].position +
                                             splines[splineNum].position;
                wayPoints[i].ModelPosition = behavior.transform.rotation * wayPoints[i].ModelPosition +
                                             behavior.transform.position;
            }

            trackWaypoints.AddRange(wayPoints);
        }

        return trackWaypoints.ToArray();
    }

    public void OnDrawGizmosSelected()
    {
        
    }

    public void OnDrawGizmos()
    {
        // Gizmos are drawn only in edit mode, where Init may never have run, so self falls back to
        // the component's transform below.
        if (Application.isPlaying) return;
        if (type == ObstacleMoveType.两点移动 && moveObstacleAttribute != null)
        {
            moveObstacleAttribute.DrawGizmos(movableTrans);
        }
        else if (type == ObstacleMoveType.曲线移动)
        {
            if (self == null)
                self = transform;
            splineObstacleAttribute.DrawGizmos(self);
        }
        else if (type == ObstacleMoveType.圆形移动)
        {
            if (self == null)
                self = transform;
            circleAttribute.DrawGizmos(self);
        }else if (type == ObstacleMoveType.折线移动)
        {
            if (self == null)
                self = transform;
            lineMoveObstacleAttribute.DrawGizmos(self);
        }
    }

    /// <summary>
    /// Returns 0 for types without a speed: 原地漂浮, 圆形移动, 静态障碍 and 主相机曲线移动.
    /// </summary>
    public float GetCurSpeed()
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                return moveObstacleAttribute.Speed;
            case ObstacleMoveType.曲线移动:
                return splineObstacleAttribute.speed;
            case ObstacleMoveType.向目标移动:
                return move2TargetAttribute.speed;
            case ObstacleMoveType.折线移动:
                return lineMoveObstacleAttribute.speed;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Types other than 两点移动 and 曲线移动 report a fixed 50.
    /// </summary>
    public float GetActiveDistance()
    {
        switch (type)
        {
            case ObstacleMoveType.两点移动:
                return moveObstacleAttribute.ActiveDistance;
            case ObstacleMoveType.曲线移动:
                return splineObstacleAttribute.ActiveDistance;
            default:
                return 50f;
        }
    }

    #region 并行存储接口（临时）

    /// <summary>
    /// Unlike Deserialize, this clears the attributes and builds fresh ones. 向目标移动 restores only
    /// its speed. 原地漂浮 and 圆形移动 get a fresh attribute with default values.
    /// </summary>
    public void DeSerialize(BaseMovePathInfo info)
    {
        waveObstacleAttribute = null;
        move2TargetAttribute = null;
        splineObstacleAttribute = null;
        moveObstacleAttribute = null;
        circleAttribute = null;
        needDestroyWhenMoveEnd = info.needDestroyWhenMoveEnd;
        type = (ObstacleMoveType) info.MoveType;
        activeType = (ActiveType) info.activeType;
        isLocal = info.isLocal;
        // 静态障碍 needs no attribute, so the four attributes cleared above stay null.
        switch (type)
        {
            case ObstacleMoveType.静态障碍:
                break;
            case ObstacleMoveType.两点移动:
                moveObstacleAttribute = new MoveObstacleAttribute();
                moveObstacleAttribute.DeSerialize(info, transform);
                break;
            case ObstacleMoveType.曲线移动:
                splineObstacleAttribute = new SplineObstacleAttribute();
                splineObstacleAttribute.DeSerialize(info, transform);
                break;
            // Only the speed comes from the record; the target still has to be supplied through
            // SetMoveTarget.
            case ObstacleMoveType.向目标移动:
                move2TargetAttribute = new MoveToTargetAttribute();
                move2TargetAttribute.speed = info.MoveTarget_speed;
                break;
            case ObstacleMoveType.原地漂浮:
                waveObstacleAttribute = new WaveObstacleAttribute();
                break;
            case ObstacleMoveType.圆形移动:
                circleAttribute = new CircleAttribute();
                break;
            case ObstacleMoveType.折线移动:
                lineMoveObstacleAttribute = new LineMoveObstacleAttribute();
                lineMoveObstacleAttribute.DeSerialize(info, transform);
                break;
        }
    }
    #endregion
}

/// <summary>
/// Variant used for monster attacks: after Init it clears needActive on the live 两点移动 or 曲线移动
/// attribute.
/// </summary>
public class MonsterAttackMoveComponent : ObstacleMoveComponent
{
    /// <summary>
    /// Both checks are needed because Init leaves at most one of the two attributes non-null.
    /// </summary>
    public override void Inited()
    {
        if (moveObstacleAttribute != null)
            moveObstacleAttribute.needActive = false;
        if (splineObstacleAttribute != null)
            splineObstacleAttribute.needActive = false;
    }
}

/// <summary>
/// Serializable so Unity can store it inline on the objects that hold it.
/// </summary>
[Serializable]
public class WeakPointConfig
{
    public Transform[] weakPoints;
    public float HpPercent;//小于该血量百分比出现虚弱点
    public float hurtHpPercent;//虚弱点受击后血量减少多少//当前怪物暂只支持百分之一
    /// <summary>
    /// Defaults to 0.01 when the data does not set it.
    /// </summary>
    public float weakPointHpPercent = 0.01f;
}


/// <summary>
/// Serializable snapshot of a MonsterControl's settings: CreateMonsterFieldInfo captures one and
/// SetMonsterFileInfo applies it to a monster.
/// </summary>
[Serializable]
public class MonsterFieldInfo
{
    public int monsterID;
    public Vector3 localPosition;
    public Quaternion localRotation;
    public Vector3 localScale;
    public bool isSpawned;
    public bool isHide;
    public float health;
    public int attack;
    public float showDistance;
    public float attackDistance;
    public bool isLookPlayer = false;
    public float hurtDistance = 1000;
    public float towardSpeed = 1;
    public float afterMoveEndWaitTime;
    public bool HurtStillMove;
    public bool isCheckRoadDis = false;
    public int flyPosId;
    public int dropType;
    public int dropItemId;
    public int dropItemNum;
    public BaseMovePathInfo idleMoveInfo;

    public Vector3 dropPosition = Vector3.zero;
    public float dropSpeed = 10f;
    public float hpScale = 1f;
    public bool isShowAni = true;
    public bool isNeedAwake = false;
    public float AwakeDistance = 150f;
    public float walkAwakeDistance = 10f;
    public float showRate = 1f;

    /// <summary>
    /// The only shown way to fill a record from a live monster; GetData is private.
    /// </summary>
    public static MonsterFieldInfo CreateMonsterFieldInfo(MonsterControl monster)
    {
        MonsterFieldInfo info = new MonsterFieldInfo();
        info.GetData(monster);
        return info;
    }

    void GetData(MonsterControl monster)
    {
        // The idle movement is stored as a nested BaseMovePathInfo taken from the monster's
        // idleMoveComponent, which therefore must not be null.
        idleMoveInfo = new BaseMovePathInfo();
        idleMoveInfo.Serialize(monster.idleMoveComponent);
        var root = monster.transform;
        // The transform values are local, so a restored monster lands relative to whatever parent
        // it has when the record is applied.
        monsterID = monster.monsterID;
        localPosition = root.localPosition;
        localRotation = root.localRotation;
        localScale = root.localScale;
        showRate = monster.showRate;
        health = monster.health;
        attack = monster.attackforce;
        showDistance = monster.showDis;
        attackDistance = monster.attackDis;
        isLookPlayer = monster.isLookPlayer;
        hurtDistance = monster.hurtDistance;
        towardSpeed = monster.towardSpeed;
        afterMoveEndWaitTime = monster.afterMoveEndWaitTime;
        HurtStillMove = monster.HurtStillMove;
        isCheckRoadDis = monster.isCheckRoadDis;
        dropPosition = monster.dropPosition;
        dropSpeed = monster.dropSpeed;
        hpScale = monster.hpScale;
        flyPosId = monster.flyPosId;
        isShowAni = monster.isShowAni;
        isNeedAwake = monster.isNeedAwake;
        walkAwakeDistance = monster.walkAwakeDistance;
        AwakeDistance = monster.AwakeDistance;
        // The enum is stored as an int and cast back to DropType in SetMonsterFileInfo.
        dropType = (int) monster.dropType;
        dropItemId = monster.dropItemId;
        dropItemNum = monster.dropItemNum;
    }

    /// <summary>
    /// Copies the record onto an existing monster. monsterID, isSpawned and isHide are not written
    /// back, so those stay as the target already has them.
    /// </summary>
    public void SetMonsterFileInfo(MonsterControl monster)
    {
        var root = monster.transform;
        root.localPosition = localPosition;
        root.localRotation = localRotation;
        root.localScale = localScale;
        monster.showRate = showRate;
        monster.health = health;
        monster.attackforce = attack;
        monster.showDis = showDistance;
        monster.attackDis = attackDistance;
        monster.isLookPlayer = isLookPlayer;
        monster.flyPosId = flyPosId;
        monster.hurtDistance = hurtDistance;
        monster.towardSpeed = towardSpeed;
        monster.afterMoveEndWaitTime = afterMoveEndWaitTime;
        monster.HurtStillMove = HurtStillMove;
        monster.isCheckRoadDis = isCheckRoadDis;
        monster.dropPosition = dropPosition;
        monster.dropSpeed = dropSpeed;
        // Rebuilds the idle move attributes through DeSerialize, which clears the component's move
        // attributes and creates fresh ones for the stored type.
        monster.idleMoveComponent.DeSerialize(idleMoveInfo);
        monster.hpScale = hpScale;
        monster.isShowAni = isShowAni;
        monster.isNeedAwake = isNeedAwake;
        monster.AwakeDistance = AwakeDistance;
        monster.walkAwakeDistance = walkAwakeDistance;
        monster.dropType = (DropType)dropType;
        monster.dropItemId = dropItemId;
        monster.dropItemNum = dropItemNum;
    }
}
