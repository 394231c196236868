/*
 * Manages the obstacles, props, coin pickup groups, monsters and obstacle triggers placed on one
 * ground piece. In the editor it turns placed scene objects into serialized info arrays and back
 * again. At run time it spawns pooled objects from those arrays as the player comes near.
 * ShowObstacles must be called first: it sorts the obstacle info, allocates the arrays that share
 * indices with the info lists, and sets startShow, which lets Update start its per-frame checks.
 * Update then spawns and hides by distance to the player, with separate rules when GroundManager
 * reports reverse mode. PutbackObstacles stops the checks, clears spawned flags, returns pooled
 * objects and sends a message up the hierarchy; CreateObstacleGroup and TransObstacleGroupData
 * convert between these fields and an ObstacleGroupData held by a DataSerializableProxyBehavior.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Awake, OnEnable and Update also run in the editor, but Update returns at once unless
/// Master.IsGameRun is true. In the editor only the context-menu and creation methods have any
/// effect.
/// </summary>
[ExecuteInEditMode]
//障碍物物体绑定的组
public class ObstacleGroup : MonoBehaviour
{
    //赛道生成需要的三种障碍物          
    public ObstacleComponentFieldInfo[] obstacleInfoList;   //障碍物信息列表
    /// <summary>
    /// SerializeObstacles builds this from the non-null entries of obstacleContainers, in order.
    /// CreateObstacleGroup rebuilds it with one entry per data entry.
    /// </summary>
    public ObstacleContainerFieldInfo[] obstacleContainerList;    //障碍容器的信息列表
    /// <summary>
    /// GetObstacleContainerTrans matches these by containerId. CreateObstacleContainer renumbers
    /// their ids 1..n by position in this array.
    /// </summary>
    public ObstacleContainer[] obstacleContainers;     //障碍容器
    /// <summary>
    /// ShowObstacles allocates this at the length of obstacleInfoList. Slot i holds the pooled
    /// object for obstacleInfoList[i], so the info array must keep its order while objects are out.
    /// HideObstacleByInfo sets a slot back to null when it returns the object.
    /// </summary>
    private GameObject[] obstacleObjs;    //组中生成的障碍组
    /// <summary>
    /// Indexed the same way as obstacleObjs. Update reads ObstacleTrans and the hide-distance
    /// settings from slot i, and skips the hide check while the slot is null.
    /// </summary>
    private ObstacleComponent[] obstacleComps;                    //中生成的障碍组组件
    public PropSpawnInfo[] propSpawnInfos;  //刷新的道具
    /// <summary>
    /// Slot i holds the prop spawned for propSpawnInfos[i]. It stays null when the random roll
    /// fails or the pool gives nothing.
    /// </summary>
    private GameObject[] props; //组中生成的道具
    /// <summary>
    /// These groups are serialized in place rather than destroyed, so the same components are used
    /// at run time. Update shows each group at most once, until PutbackObstaclesCoroutine clears
    /// its isSpawned flag.
    /// </summary>
    public PickupSpawnGroup[] pickupGroups; //金币组
    //动态障碍中的信息
    public MonsterFieldInfo[] monsterInfoList;//怪物信息
    /// <summary>
    /// Slot i holds the monster spawned for monsterInfoList[i]. ShowObstacles allocates it whenever
    /// the monster list has entries.
    /// </summary>
    private GameObject[] monsterObjs;   //组中生成的动态障碍物
    private MonsterControl[] monsterCtrls;      //组中生成的动态接口

    //本类型是否可以在行驶中生成，添加是否在脚印行驶中乱做
    public bool canUseDriver = true;

    //路途中生成相关的变量
    [HideInInspector]
    public Transform playerTrans, Self;
    /// <summary>
    /// ShowObstacles sets this when any of its lists has entries; StopCheckShow and
    /// PutbackObstacles clear it. Update does nothing while it is false.
    /// </summary>
    private bool startShow = false;  //开始检测
    private bool showAllContainer = false;       //显示容器障碍
    /// <summary>
    /// Looked up from the parent transform on the first sort. Its StartPoint is the reference point
    /// for SortGroupObjects.
    /// </summary>
    private Ground parentGround;        //父级地块
    /// <summary>
    /// Per-group radius in world units. It is compared squared, so the default 300 means spawning
    /// once the squared distance drops below 90000.
    /// </summary>
    public float ShowDistance = 300;    //障碍物显示的距离
    //摄像机与组中的物件的距离
    public static float HideDistance = 200;
    /// <summary>
    /// In reverse mode Update spawns an obstacle once it is no more than this far behind the player
    /// along the player's forward axis. UpdateShowMonsters instead spawns a monster only when it is
    /// ahead and farther than this.
    /// </summary>
    public static float ReverseShowDistance = 40;
    /// <summary>
    /// Used in place of HideDistance in reverse mode, and there it applies to obstacles ahead of
    /// the player.
    /// </summary>
    public static float ReverseHideDistance = 120;
    /// <summary>
    /// Together with sortOrder, records whether obstacleInfoList has been sorted and in which
    /// direction. SortGroupObjects re-sorts only when the reverse flag differs from sortOrder.
    /// </summary>
    private bool isSorted = false;
    private bool sortOrder = false;

    //buff 道具容器，和刷新上来的buff道具
    public BuffPropInfo[] buffPropInfos; //刷新的buff道具
    private GameObject[] buffProps; //组中生成的buff道具

    //障碍触发器列表
    private ObstacleTrigger[] obstacleTriggerList;
    /// <summary>
    /// UpdateShowObstacleTrigger spawns these in array order, one per frame. Each runtime component
    /// is stored in obstacleTriggerList at the same index.
    /// </summary>
    public ObstacleTriggerInfo[] obstacleTriggerInfoList;

    public void Awake()
    {
        // Caches the transform used to turn every stored local position into a world position.
        Self = this.transform;
    }

    public void OnEnable()
    {
        // The player transform is read once per enable, and every distance check measures from it.
        playerTrans = PlayerControl.Instance.trans;
    }

    /// <summary>
    /// Scratch positions that Update reuses on each pass instead of declaring new locals.
    /// </summary>
    private Vector3 obstaclePosition;
    private Vector3 obstaclePos;

    //动态障碍物
    public void Update()
    {
        // Processing order is obstacles, then pickup groups, monsters and triggers. Every distance
        // test compares squared values, so thresholds are squared before comparing.
        if (!Master.IsGameRun)
        {
            return;
        }

        if (!startShow)
        {
            return;
        }
        if (showAllContainer)
        {
            showAllContainer = false;
            if (obstacleContainers != null)
            {
                for (int i = 0; i < obstacleContainers.Length; i++)
                {
                    if (obstacleContainers[i] != null)
                    {
                        obstacleContainers[i].Deserialize(obstacleContainerList[i]);
                        obstacleContainers[i].Init();
                    }
                }
            }
        }

        for (int i = 0; i < obstacleInfoList.Length; i++)
        {
            // The world position is rebuilt each frame from the stored local position through this
            // group's transform.
            obstaclePosition = Self.TransformPoint(obstacleInfoList[i].localPosition);
            if (!obstacleInfoList[i].isSpawned)    //还未生成
            {
                if (GroundManager.Instance.isReverse)
                {
                    // The test is one-sided along the player's forward axis. With
                    // ReverseShowDistance 40, an obstacle 10 units ahead gives a dot of -10 and
                    // spawns. One 50 units behind gives 50 and keeps waiting.
                    if (Vector3.Dot(playerTrans.position - obstaclePosition, playerTrans.forward) < ReverseShowDistance)
                    {
                        ShowObstacleByInfo(i);
                    }
                }
                else if (Vector3.SqrMagnitude(obstaclePosition - playerTrans.position) < (obstacleInfoList[i].useOwnShowDistance ? obstacleInfoList[i].showDistance * obstacleInfoList[i].showDistance : ShowDistance * ShowDistance))
                {
                    // Forward mode uses the entry's own showDistance when useOwnShowDistance is
                    // set, otherwise ShowDistance. With 300, an obstacle 250 units away gives
                    // 62500 < 90000 and spawns.
                    ShowObstacleByInfo(i);
                }
            }
            else if (!obstacleInfoList[i].isHide)
            {
                //检测障碍物是否需要销毁已经回收
                if (obstacleComps[i] != null)
                {
                    // The live object position is used, so a spawned obstacle is judged by where
                    // it is now, not by its stored local position.
                    obstaclePos = obstacleComps[i].ObstacleTrans.position;
                    //判断玩家是否走了(未走的时候判断要主动法生成的距离，开始时没有判断是因为开始时要则加载)
                    if (!GroundManager.Instance.isReverse && Vector3.Dot(obstaclePos - playerTrans.position, playerTrans.forward) < 0)   //玩家正在道路上
                    {
                        // Only obstacles behind the player (negative dot) are tested; anything
                        // ahead is kept whatever its distance. With HideDistance 200, one 210
                        // units behind gives 44100 > 40000 and is returned.
                        if (Vector3.SqrMagnitude(obstaclePos - playerTrans.position) > (obstacleComps[i].useOwnHideDistance ? obstacleComps[i].OwnHideDistance :
                            HideDistance) * (obstacleComps[i].useOwnHideDistance ? obstacleComps[i].OwnHideDistance : HideDistance))
                        {
                            HideObstacleByInfo(i);
                        }
                    }
                    else if (GroundManager.Instance.isReverse && Vector3.Dot(obstaclePos - playerTrans.position, playerTrans.forward) > 0)   //反向模式
                    {
                        // Reverse mode mirrors the forward test. Only obstacles ahead of the
                        // player are returned, once beyond ReverseHideDistance (120, squared
                        // 14400) or the obstacle's own hide distance.
                        if (Vector3.SqrMagnitude(obstaclePos - playerTrans.position) > (obstacleComps[i].useOwnHideDistance ? obstacleComps[i].OwnHideDistance :
                            ReverseHideDistance) * (obstacleComps[i].useOwnHideDistance ? obstacleComps[i].OwnHideDistance : ReverseHideDistance))
                        {
                            HideObstacleByInfo(i);
                        }
                    }
                }
            }
        }

        //金币
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                // This skips groups already spawned, groups marked isTriggerCreate, and groups
                // whose trigger type is 触发器激活.
                if (!pickupGroups[i].isSpawned && !pickupGroups[i].isTriggerCreate && pickupGroups[i].spawnGroupTriggerType != SpawnGroupTriggerType.触发器激活)
                {
                    // Distance is measured from the group's start pickup position. A 自定义距离激活 group
                    // with distance 50 appears inside squared distance 2500; every other group
                    // uses ShowDistance.
                    Vector3 tmp = pickupGroups[i].StartPickupPosition();
                    //线性金币组添加 根据group的属性设置生成距离
                    float distance = pickupGroups[i].spawnGroupTriggerType == SpawnGroupTriggerType.自定义距离激活 ? pickupGroups[i].distance : ShowDistance;
                    if (Vector3.SqrMagnitude(tmp - playerTrans.position) < distance * distance)
                    {
                        pickupGroups[i].ShowPickup();
                        // Set after ShowPickup, so each group is shown once per putback cycle.
                        pickupGroups[i].isSpawned = true;
                    }
                }
            }
        }
        // Monsters and triggers are checked every frame, after obstacles and pickups, for as long
        // as startShow is set.
        UpdateShowMonsters();

        UpdateShowObstacleTrigger();

    }

    /// <summary>
    /// Index of the next trigger to spawn. ShowObstacles resets it to 0.
    /// </summary>
    int curObstacleTriggerIndex = 0;

    /// <summary>
    /// Spawns at most one trigger per call and applies no distance test, so n triggers appear over
    /// the first n frames after ShowObstacles (three triggers on frames 1, 2 and 3). It relies on
    /// ShowObstacles having allocated obstacleTriggerList to the same length.
    /// </summary>
    private void UpdateShowObstacleTrigger()
    {
        if (obstacleTriggerInfoList != null)
        {
            if (curObstacleTriggerIndex < obstacleTriggerInfoList.Length)
            {
                GameObject triggObj = SpawnManager.Instance.GetObjectFromPool(obstacleTriggerInfoList[curObstacleTriggerIndex].ObstacleID);
                //设置障碍组父物体
                Transform obsTran = GetObstacleContainerTrans(obstacleTriggerInfoList[curObstacleTriggerIndex].containerId, true);
                // The lookup passes true, so a matching container that is not 两点移动 supplies a new
                // spline child as the parent. With no matching container, the trigger stays under
                // this group.
                if (obsTran != null)
                    triggObj.transform.parent = obsTran;
                else
                    triggObj.transform.parent = transform;
                triggObj.SetActive(true);
                ObstacleTrigger triggerCom = triggObj.GetComponent<ObstacleTrigger>();
                // The trigger's data is applied after the object is activated and before Init.
                triggerCom.DeSerialize(obstacleTriggerInfoList[curObstacleTriggerIndex]);
                triggerCom.Init();
                obstacleTriggerList[curObstacleTriggerIndex] = triggerCom;
                curObstacleTriggerIndex++;
            }
        }
    }

    int curObsShowID = 0;
    int curObsHideID = 0;

    private void UpdateShowObstacles()
    {
        if (curObsShowID < obstacleInfoList.Length)
        {
            Vector3 pos = Self.TransformPoint(obstacleInfoList[curObsShowID].localPosition);
            if (GroundManager.Instance.isReverse)
            {
                if (Vector3.Dot(pos - playerTrans.position, playerTrans.forward) > 0 && Vector3.SqrMagnitude(pos - playerTrans.position) > ReverseShowDistance * ReverseShowDistance)
                {
                    ShowObstacleByInfo(curObsShowID);
                    curObsShowID++;
                }
            }
            else if (Vector3.SqrMagnitude(pos - playerTrans.position) < ShowDistance * ShowDistance)
            {
                ShowObstacleByInfo(curObsShowID);
                curObsShowID++;
            }
        }
    }

    private void UpdateHideObstacles()
    {
        if (curObsHideID >= obstacleInfoList.Length)
            return;
        {
            if (!obstacleInfoList[curObsHideID].isHide)
            {
                //检测障碍物是否需要销毁已经回收
                if (obstacleComps[curObsHideID] != null)
                {
                    Vector3 pos = obstacleComps[curObsHideID].ObstacleTrans.position;
                    if (!GroundManager.Instance.isReverse && Vector3.Dot(pos - playerTrans.position, playerTrans.forward) < 0)
                    {
                        if (Vector3.SqrMagnitude(pos - playerTrans.position) > HideDistance * HideDistance)
                        {
                            HideObstacleByInfo(curObsHideID);
                            curObsHideID++;
                        }
                    }
                    else if (GroundManager.Instance.isReverse && Vector3.Dot(pos - playerTrans.position, playerTrans.forward) > 0)
                    {
                        if (Vector3.SqrMagnitude(pos - playerTrans.position) > ReverseHideDistance * ReverseHideDistance)
                        {
                            HideObstacleByInfo(curObsHideID);
                            curObsHideID++;
                        }
                    }
                }
            }
        }
    }

    private void UpdateShowMonsters()
    {
        Vector3 pos;
        if (monsterInfoList != null)
        {
            for (int i = 0; i < monsterInfoList.Length; i++)
            {
                if (!monsterInfoList[i].isSpawned)
                {
                    // Checks every unspawned monster each frame, using its stored local position
                    // turned into world space.
                    pos = Self.TransformPoint(monsterInfoList[i].localPosition);
                    if (GroundManager.Instance.isReverse)
                    {
                        // In reverse mode a monster spawns only when it is ahead of the player and
                        // farther than ReverseShowDistance (40, squared 1600). A monster 30 units
                        // ahead does not pass this test.
                        if (Vector3.Dot(pos - playerTrans.position, playerTrans.forward) > 0 && Vector3.SqrMagnitude(pos - playerTrans.position) > ReverseShowDistance * ReverseShowDistance)
                        {
                            ShowMonsterByInfo(i);
                        }
                    }
                    else if (Vector3.SqrMagnitude(pos - playerTrans.position) < monsterInfoList[i].showDistance * monsterInfoList[i].showDistance)
                    {
                        // Forward mode uses each monster's own showDistance. A showDistance of 0
                        // never passes, because a squared distance cannot fall below 0.
                        ShowMonsterByInfo(i);
                    }
                }
            }
        }
    }

    //根据信息创建障碍
    private void ShowObstacleByInfo(int index)
    {
        // The entry is marked spawned before the roll. A failed roll or an empty pool is therefore
        // not retried until PutbackObstacles clears isSpawned.
        ObstacleComponentFieldInfo obsInfo = obstacleInfoList[index];
        obsInfo.isSpawned = true;
        obsInfo.isHide = false;
        // Random.Range with int arguments returns 0..100, so num takes one of 101 steps from 0.00
        // to 1.00. With showRate 0.3, values 0.00..0.30 (31 of 101) create the obstacle.
        float num = UnityEngine.Random.Range(0, 101) / 100.0f;
        if (num > obsInfo.showRate)
        {
            // Setting isHide keeps Update from running its hide check on an obstacle that was
            // never created.
            obsInfo.isHide = true;
        }
        else
        {
            var obsObj = SpawnManager.Instance.GetObjectFromPool(obsInfo.obstacleID);
            if (obsObj != null)
            {
                //设置障碍组父物体
                Transform obsTran = GetObstacleContainerTrans(obstacleInfoList[index].containerId, true);
                if (obsTran != null)
                    obsObj.transform.parent = obsTran;
                else
                    obsObj.transform.parent = transform;
                ObstacleComponent obsComp = obsObj.GetComponent<ObstacleComponent>();
                obstacleComps[index] = obsComp;
                // Info is applied while the object is still inactive. Init runs only after
                // activation.
                obsComp.Deserialize(obsInfo);
                obsObj.SetActive(true);
                obsComp.Init(null);
                obstacleObjs[index] = obsObj;
            }
        }
    }

    private void HideObstacleByInfo(int index)
    {
        // isHide stops further hide checks, while isSpawned stays true, so Update does not spawn
        // this entry again until PutbackObstacles.
        obstacleInfoList[index].isHide = true;
        SpawnManager.Instance.AddObjectToPool(obstacleObjs[index]);
        obstacleObjs[index] = null;
    }

    private void ShowMonsterByInfo(int index)
    {
        // Marked spawned even when the pool returns null, so a missing monster is not requested
        // again every frame.
        monsterInfoList[index].isSpawned = true;
        GameObject monsterObj = SpawnManager.Instance.GetSpawnObject(SpawnType.怪物, monsterInfoList[index].monsterID);
        if (monsterObj != null)
        {
            monsterObj.transform.parent = transform;
            monsterObj.SetActive(true);
            // PetBossCtrl takes priority. MonsterControl is used only when that component is
            // absent, and is initialised with Init(null, null, 0).
            PetBossCtrl petObj = monsterObj.GetComponent<PetBossCtrl>();
            if (petObj != null)
            {
                monsterInfoList[index].SetMonsterFileInfo(petObj);
                petObj.Init();
            }
            else
            {
                MonsterControl monCtrl = monsterObj.GetComponent<MonsterControl>();
                monsterInfoList[index].SetMonsterFileInfo(monCtrl);
                monCtrl.Init(null, null, 0);
            }
            monsterObjs[index] = monsterObj;
            // Registers the spawned monster's transform with MonsterManager.
            MonsterManager.Instance.AddMonsterInGround(monsterObj.transform);
        }
    }

    public void ShowObstacles()
    {
        // Sorting runs before the slot arrays are allocated, so slot i always matches the sorted
        // info order used from then on.
        SortGroupObjects(GroundManager.Instance.isReverse);

        //产生障碍
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            // Fresh slot arrays on every call, with the show and hide counters reset to 0.
            obstacleObjs = new GameObject[obstacleInfoList.Length];
            obstacleComps = new ObstacleComponent[obstacleInfoList.Length];
            startShow = true;
            curObsShowID = 0;
            curObsHideID = 0;
        }

        //产生障碍触发器
        if (obstacleTriggerInfoList != null && obstacleTriggerInfoList.Length > 0)
        {
            startShow = true;
            curObstacleTriggerIndex = 0;
            // Trigger spawning restarts from index 0 with an empty result array.
            obstacleTriggerList = new ObstacleTrigger[obstacleTriggerInfoList.Length];
        }

        //产生道具
        if (propSpawnInfos != null && propSpawnInfos.Length > 0)
        {
            startShow = true;
            props = new GameObject[propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                // Props are rolled and spawned at once, not by distance. The test is strict, so
                // with showRate 0.3 only values 0.00..0.29 (30 of 101) spawn a prop.
                float num = UnityEngine.Random.Range(0, 101) / 100.0f;
                if (num < propSpawnInfos[i].showRate)
                {
                    GameObject propObj;
                    propObj = SpawnManager.Instance.GetSpawnObject(SpawnType.道具, propSpawnInfos[i].spawnID);
                    if (propObj != null)
                    {
                        //设置障碍组父物体
                        propObj.transform.parent = transform;
                        PropSpawn prop = propObj.GetComponent<PropSpawn>();
                        prop.DeSerialize(propSpawnInfos[i]);
                        propObj.SetActive(true);
                        props[i] = propObj;
                    }
                }
            }
        }
        //金币（这里不是线性金币组）
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            startShow = true;
            List<PickupSpawnGroup> groupTmp = new List<PickupSpawnGroup>();
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                if (!pickupGroups[i].isTriggerCreate)
                {
                    groupTmp.Add(pickupGroups[i]);
                }
                // These two flags are cleared on every group, including triggered ones.
                pickupGroups[i].isInvitation = false;
                pickupGroups[i].isTelephoneFare = false;
            }
        }
        //生成动态障碍
        if (monsterInfoList != null && monsterInfoList.Length > 0)
        {
            startShow = true;
            // Monster slots are allocated here, but monsters themselves spawn later by distance in
            // UpdateShowMonsters.
            monsterObjs = new GameObject[monsterInfoList.Length];
            monsterCtrls = new MonsterControl[monsterInfoList.Length];
        }
    }

    //按与玩家的距离顺序进行排列
    private void SortGroupObjects(bool isReverse = false)
    {

        // Orders obstacleInfoList by squared distance from the parent Ground's StartPoint: nearest
        // first normally, farthest first when reversed. Obstacles 10, 50 and 30 units from the
        // start become 10, 30, 50 going forward and 50, 30, 10 in reverse. Without a Ground on the
        // parent, the method returns and leaves the list unsorted.
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            if (parentGround == null)
                parentGround = transform.parent.GetComponent<Ground>();
            if (parentGround == null)
                return;
            // Sorting is skipped when the list is already sorted in the requested direction.
            if (!isSorted || isReverse != sortOrder)
            {
                Vector3 startPos = parentGround.StartPoint.position;
                if (isReverse)
                    Array.Sort(obstacleInfoList, delegate (ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2)
                    {
                        // Comparing p2 against p1 gives descending order.
                        return Vector3.SqrMagnitude(Self.TransformPoint(p2.localPosition) - startPos).CompareTo
                        (
                            Vector3.SqrMagnitude(Self.TransformPoint(p1.localPosition) - startPos));
                    });
                else
                    Array.Sort(obstacleInfoList, delegate (ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2)
                    {
                        return Vector3.SqrMagnitude(Self.TransformPoint(p1.localPosition) - startPos).CompareTo
                        (
                            Vector3.SqrMagnitude(Self.TransformPoint(p2.localPosition) - startPos));
                    });
                isSorted = true;
                sortOrder = isReverse;
            }
        }
    }

    public void StopCheckShow()
    {
        // Stops Update's checks but leaves every spawned object in place.
        startShow = false;
    }

    public void PutbackObstacles()
    {
        startShow = false;
        // Clears spawned flags so the next ShowObstacles can spawn everything again. Both lists
        // are read without null checks; CreateObstacleGroup replaces null lists with empty arrays,
        // which this relies on.
        for (int i = 0; i < obstacleInfoList.Length; i++)
        {
            obstacleInfoList[i].isSpawned = false;
        }
        for (int i = 0; i < monsterInfoList.Length; i++)
        {
            monsterInfoList[i].isSpawned = false;
        }
        PutbackObstaclesCoroutine();
    }

    private void PutbackObstaclesCoroutine()
    {
        if (obstacleObjs != null && obstacleObjs.Length > 0)
        {
            // Walks the obstacles from last to first and returns each one that is still out
            // through PutbackSpawnObject.
            for (int i = obstacleObjs.Length - 1; i >= 0; i--)
            {
                if (obstacleObjs[i] != null)
                {
                    SpawnManager.Instance.PutbackSpawnObject(obstacleObjs[i]);
                }
            }
        }
        if (props != null)
        {
            for (int i = 0; i < props.Length; i++)
            {
                // Only props still parented to this group are returned. A prop that has been moved
                // under another parent is left alone.
                if (props[i] != null && props[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(props[i]);
                }
            }
        }
        if (pickupGroups != null)
        {
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                if (pickupGroups[i].isSpawned)
                {
                    // Every index of pickupArr is hidden for spawned groups. isSpawned is then
                    // cleared on all groups so Update may show them again.
                    for (int j = 0; j < pickupGroups[i].pickupArr.Length; j++)
                    {
                        pickupGroups[i].HidePickup(j);
                    }
                }
                pickupGroups[i].isSpawned = false;
            }
        }
        if (buffProps != null)
        {
            for (int i = 0; i < buffProps.Length; i++)
            {
                if (buffProps[i] != null && buffProps[i].transform.parent == Self)
                {
                    SpawnManager.Instance.PutbackSpawnObject(buffProps[i]);
                }
            }
        }
        if (obstacleTriggerList != null)
        {
            for (int i = 0; i < obstacleTriggerList.Length; i++)
            {
                if (obstacleTriggerList[i] != null)
                {
                    SpawnManager.Instance.PutbackSpawnObject(obstacleTriggerList[i].gameObject);
                    // Each slot is nulled after return, so a second putback does not return the
                    // same trigger twice.
                    obstacleTriggerList[i] = null;
                }
            }
        }
        // SendMessageUpwards starts at the parent, so the parent and its ancestors receive
        // OnPutbackObstaclesObstacleOver after all the returns above.
        transform.parent.SendMessageUpwards("OnPutbackObstaclesObstacleOver");
    }

    /// <summary>
    /// Editor action that converts placed children into info arrays. It destroys the obstacle,
    /// prop, monster and trigger objects, serializes pickup groups in place, then writes the result
    /// into the DataSerializableProxyBehavior.
    /// </summary>
    [ContextMenu("SerializeObstacles")]
    public void SerializeObstacles()
    {
        List<ObstacleComponent> obstacleList = new List<ObstacleComponent>();
        // true includes inactive children in the search.
        ObstacleComponent[] obsArray = transform.GetComponentsInChildren<ObstacleComponent>(true);
        if (obsArray != null)
        {
            for (int i = 0; i < obsArray.Length; i++)
            {
                // One obstacle with obstacleID 0 aborts the whole run with an error, before any
                // object is destroyed or any list replaced.
                if (obsArray[i].obstacleID == 0)
                {
                    HowinLog.Error(transform.GetChild(i).name + " 的 ObstacleID == 0");
                    return;
                }
                obstacleList.Add(obsArray[i]);
            }
        }
        // When no obstacles are found, obstacleInfoList keeps its previous contents.
        if (obstacleList != null && obstacleList.Count > 0)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[obstacleList.Count];
            // Each index is filled from its own source component, and the source is destroyed with
            // DestroyImmediate because this runs in edit mode.
            for (int i = obstacleList.Count - 1; i >= 0; i--)
            {
                obstacleInfoList[i] = obstacleList[i].Serialized();
                DestroyImmediate(obstacleList[i].gameObject);
            }
            // Sorted by local z here. ShowObstacles later re-sorts by distance from the ground's
            // start point.
            Array.Sort(obstacleInfoList, delegate (ObstacleComponentFieldInfo p1, ObstacleComponentFieldInfo p2) { return p1.localPosition.z.CompareTo(p2.localPosition.z); });
        }
        PropSpawn[] propArray = GetComponentsInChildren<PropSpawn>(true);
        if (propArray != null && propArray.Length > 0)
        {
            propSpawnInfos = new PropSpawnInfo[propArray.Length];
            for (int i = propArray.Length - 1; i >= 0; i--)
            {
                propSpawnInfos[i] = propArray[i].Serialize();
                DestroyImmediate(propArray[i].gameObject);
            }
        }
        else
        {
            // Finding no props clears the prop list.
            propSpawnInfos = null;
        }
        pickupGroups = GetComponentsInChildren<PickupSpawnGroup>(true);
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            for (int i = pickupGroups.Length - 1; i >= 0; i--)
            {
                // A group directly under a container records that container's id, otherwise 0.
                // GetObstacleContainerTrans resolves 0 only if some container has id 0.
                ObstacleContainer obsContainer = pickupGroups[i].transform.parent.GetComponent<ObstacleContainer>();
                pickupGroups[i].containerId = obsContainer == null ? 0 : obsContainer.containerId;
                pickupGroups[i].Serialize();
            }
        }
        if (obstacleContainers != null)
        {
            // First counts the non-null containers, then copies only those. obstacleContainerList
            // is therefore compacted and can be shorter than obstacleContainers.
            int count = 0;
            for (int i = 0; i < obstacleContainers.Length; i++)
            {
                if (obstacleContainers[i] != null)
                {
                    count++;
                }
            }
            obstacleContainerList = new ObstacleContainerFieldInfo[count];
            int j = 0;
            for (int i = 0; i < obstacleContainers.Length; i++)
            {
                if (obstacleContainers[i] != null)
                {
                    obstacleContainerList[j] = obstacleContainers[i].Serialized();
                    j++;
                }
            }
        }

        // false restricts this search to active monsters, unlike the other searches in this
        // method.
        monsterCtrls = GetComponentsInChildren<MonsterControl>(false);
        if (monsterCtrls != null && monsterCtrls.Length > 0)
        {
            monsterInfoList = new MonsterFieldInfo[monsterCtrls.Length];
            for (int i = monsterCtrls.Length - 1; i >= 0; i--)
            {
                monsterInfoList[i] = MonsterFieldInfo.CreateMonsterFieldInfo(monsterCtrls[i]);
                DestroyImmediate(monsterCtrls[i].gameObject);
            }
        }

        List<ObstacleTrigger> obstacleTriggerList = new List<ObstacleTrigger>();
        ObstacleTrigger[] obsTrigger = transform.GetComponentsInChildren<ObstacleTrigger>(true);
        if (obsTrigger != null)
        {
            for (int i = 0; i < obsTrigger.Length; i++)
            {
                obstacleTriggerList.Add(obsTrigger[i]);
            }
        }
        if (obstacleTriggerList != null && obstacleTriggerList.Count > 0)
        {
            obstacleTriggerInfoList = new ObstacleTriggerInfo[obstacleTriggerList.Count];
            for (int i = obstacleTriggerList.Count - 1; i >= 0; i--)
            {
                obstacleTriggerInfoList[i] = ObstacleTriggerInfo.CreateObstacleTriggerFieldInfo(obstacleTriggerList[i]);
                DestroyImmediate(obstacleTriggerList[i].gameObject);
            }
            // Triggers are sorted by local z, which sets the order UpdateShowObstacleTrigger
            // spawns them in.
            Array.Sort(obstacleTriggerInfoList, delegate (ObstacleTriggerInfo p1, ObstacleTriggerInfo p2) { return p1.localPosition.z.CompareTo(p2.localPosition.z); });
        }
        // Copies the new lists into the proxy's data. This does nothing when the proxy component
        // is missing.
        TransObstacleGroupData(this.GetComponent<DataSerializableProxyBehavior>());
    }

    [ContextMenu("DeserializeObstacles")]
    public void DeserializeObstacles()
    {
        // Editor action that rebuilds scene objects from the info arrays. Each kind is rebuilt
        // only when no active child of that component type exists, so running it twice does not
        // duplicate objects.
        if (obstacleInfoList != null && obstacleInfoList.Length > 0)
        {
            if (GetComponentsInChildren<ObstacleComponent>() == null || GetComponentsInChildren<ObstacleComponent>().Length == 0)
            {
                for (int i = 0; i < obstacleInfoList.Length; i++)
                {
                    GameObject obsObj = SpawnManager.Instance.GetSpawnObjectInEdit(obstacleInfoList[i].obstacleID);
                    if (obsObj != null)
                    {
                        // The lookup passes false, so the object goes straight under the container
                        // transform with no spline child.
                        Transform obsTran = GetObstacleContainerTrans(obstacleInfoList[i].containerId, false);
                        if (obsTran != null)
                            obsObj.transform.parent = obsTran;
                        else
                            obsObj.transform.parent = transform;
                        // Restores the stored local transform relative to whichever parent was
                        // chosen.
                        obsObj.transform.localPosition = obstacleInfoList[i].localPosition;
                        obsObj.transform.localRotation = obstacleInfoList[i].localRotation;
                        obsObj.transform.localScale = obstacleInfoList[i].localScale;
                        ObstacleComponent obsComp = obsObj.GetComponent<ObstacleComponent>();
                        obsComp.Deserialize(obstacleInfoList[i]);
                    }
                }
            }
        }
        if (propSpawnInfos != null)
        {
            if (GetComponentsInChildren<PropSpawn>() == null || GetComponentsInChildren<PropSpawn>().Length == 0)
            {
                for (int i = 0; i < propSpawnInfos.Length; i++)
                {
                    GameObject propObj;
                    propObj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.道具, propSpawnInfos[i].spawnID);
                    if (propObj != null)
                    {
                        propObj.transform.parent = transform;
                        PropSpawn prop = propObj.GetComponent<PropSpawn>();
                        prop.DeSerialize(propSpawnInfos[i]);
                    }
                }
            }
        }
        if (obstacleTriggerInfoList != null)
        {
            if (GetComponentsInChildren<ObstacleTrigger>() == null || GetComponentsInChildren<ObstacleTrigger>().Length == 0)
            {
                for (int i = 0; i < obstacleTriggerInfoList.Length; i++)
                {
                    GameObject triggerObj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.障碍物, obstacleTriggerInfoList[i].ObstacleID);
                    if (triggerObj != null)
                    {
                        Transform triggerTran = GetObstacleContainerTrans(obstacleTriggerInfoList[i].containerId, false);
                        if (triggerTran != null)
                            triggerObj.transform.parent = triggerTran;
                        else
                            triggerObj.transform.parent = transform;
                        ObstacleTrigger obsTriggerComp = triggerObj.GetComponent<ObstacleTrigger>();
                        obsTriggerComp.DeSerialize(obstacleTriggerInfoList[i]);
                    }
                }
            }
        }
        if (pickupGroups != null)
        {
            if (GetComponentsInChildren<PickupSpawn>() == null || GetComponentsInChildren<PickupSpawn>().Length == 0)
            {
                for (int i = 0; i < pickupGroups.Length; i++)
                {
                    // Each PickupSpawnGroup rebuilds its own pickups.
                    pickupGroups[i].Deserialize();
                }
            }
        }
        if (monsterInfoList != null && monsterInfoList.Length > 0)
        {
            if (GetComponentsInChildren<MonsterControl>() == null || GetComponentsInChildren<MonsterControl>().Length == 0)
            {
                for (int i = 0; i < monsterInfoList.Length; i++)
                {
                    GameObject monsterObj = SpawnManager.Instance.GetSpawnObjectInEdit(SpawnType.怪物, monsterInfoList[i].monsterID);
                    if (monsterObj != null)
                    {
                        monsterObj.transform.parent = transform;
                        MonsterControl monCtrl = monsterObj.GetComponent<MonsterControl>();
                        // The saved monster fields are written back onto the new MonsterControl.
                        monsterInfoList[i].SetMonsterFileInfo(monCtrl);
                    }
                }
            }
        }
    }

    public void TransObstacleGroup()
    {
        // Loads the proxy's data into this component with isPlaying false. The cast requires the
        // proxy to hold an ObstacleGroupData.
        DataSerializableProxyBehavior group = GetComponent<DataSerializableProxyBehavior>();
        if (group == null)
            return;

        ObstacleGroupData data = (ObstacleGroupData)group.GetDataSerializable();
        CreateObstacleGroup(data, false);
    }

    public void CreateObstacleGroup(ObstacleGroupData data, bool isPlaying)
    {
        // Null data leaves every field unchanged. Each info array is rebuilt from new objects, and
        // a null array in the data becomes an empty array, so loops over Length run zero times.
        if (data == null)
            return;
        canUseDriver = data.canUseDriver;
        ShowDistance = data.ShowDistance;
        if (data.obstacleInfoList != null)
        {
            obstacleInfoList = new ObstacleComponentFieldInfo[data.obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                obstacleInfoList[i] = new ObstacleComponentFieldInfo();
                ObstacleGroupTransition.TransObstacleComponentFiledInfo(obstacleInfoList[i], data.obstacleInfoList[i]);
            }
        }
        else
            obstacleInfoList = new ObstacleComponentFieldInfo[0];

        if (data.obstacleContainerList != null)
        {
            obstacleContainerList = new ObstacleContainerFieldInfo[data.obstacleContainerList.Length];
            List<ObstacleContainer> list = new List<ObstacleContainer>();
            for (int i = 0; i < obstacleContainerList.Length; i++)
            {
                ObstacleContainer obsContainer = null;
                // A null data entry leaves a null slot and adds a null container, which keeps
                // obstacleContainers and obstacleContainerList aligned by index.
                if (data.obstacleContainerList[i] != null)
                {
                    obstacleContainerList[i] = new ObstacleContainerFieldInfo();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfo(obstacleContainerList[i], data.obstacleContainerList[i]);

                    // Builds the same kind of container as CreateObstacleContainer: a child with a
                    // trigger BoxCollider on the "Obstacle" layer.
                    GameObject obsObj = new GameObject();
                    obsObj.transform.parent = transform;
                    BoxCollider obstacleCollider = obsObj.AddComponent<BoxCollider>();
                    obsObj.layer = LayerMask.NameToLayer("Obstacle");
                    obstacleCollider.isTrigger = true;
                    obsContainer = obsObj.AddComponent<ObstacleContainer>();

                    obsContainer.name = "障碍组容器" + (i + 1);
                    // The id comes from the data, not from the container's position as in
                    // CreateObstacleContainer.
                    obsContainer.containerId = data.obstacleContainerList[i].containerId;
                    obsContainer.moveObstacleAttribute = new MoveObstacleAttribute();
                    obsContainer.splineObstacleAttribute = new SplineObstacleAttribute();
                    obsContainer.Deserialize(obstacleContainerList[i]);
                }
                list.Add(obsContainer);
            }
            obstacleContainers = list.ToArray();
        }
        else
            obstacleContainerList = new ObstacleContainerFieldInfo[0];


        if (data.propSpawnInfos != null)
        {
            propSpawnInfos = new PropSpawnInfo[data.propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                propSpawnInfos[i] = new PropSpawnInfo();
                ObstacleGroupTransition.TransPropSpawnInfo(propSpawnInfos[i], data.propSpawnInfos[i]);
            }
        }
        else
            propSpawnInfos = new PropSpawnInfo[0];

        if (data.pickupGroups != null)
        {
            pickupGroups = new PickupSpawnGroup[data.pickupGroups.Length];
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                GameObject obsPoolObj = new GameObject(data.pickupGroups[i].name);
                // Containers are built earlier in this method, so a pickup group's containerId can
                // resolve here. The lookup passes false, so no spline child is added.
                Transform obsTran = GetObstacleContainerTrans(data.pickupGroups[i].containerId, false);
                //设置障碍组父物体
                if (obsTran == null)
                    obsPoolObj.transform.parent = transform;
                else
                    obsPoolObj.transform.parent = obsTran;
                // Uses the "Item" layer, the same as CreateCoinSpline.
                obsPoolObj.layer = LayerMask.NameToLayer("Item");
                pickupGroups[i] = obsPoolObj.AddComponent<PickupSpawnGroup>();
                // isPlaying is passed on only to TransPickupGroup.
                ObstacleGroupTransition.TransPickupGroup(pickupGroups[i], data.pickupGroups[i], isPlaying);
            }
        }
        else
            pickupGroups = new PickupSpawnGroup[0];



        //动态障碍
        if (data.monsterInfoList != null)
        {
            monsterInfoList = new MonsterFieldInfo[data.monsterInfoList.Length];
            for (int i = 0; i < monsterInfoList.Length; i++)
            {
                monsterInfoList[i] = new MonsterFieldInfo();
                ObstacleGroupTransition.TransMonsterFieldInfo(monsterInfoList[i], data.monsterInfoList[i]);
            }
        }
        else
            monsterInfoList = new MonsterFieldInfo[0];


        if (data.obstacleTriggerInfoList != null)
        {
            obstacleTriggerInfoList = new ObstacleTriggerInfo[data.obstacleTriggerInfoList.Length];
            for (int i = 0; i < obstacleTriggerInfoList.Length; i++)
            {
                obstacleTriggerInfoList[i] = new ObstacleTriggerInfo();
                ObstacleGroupTransition.TransObstacleTrigger(obstacleTriggerInfoList[i], data.obstacleTriggerInfoList[i]);
            }
        }
        else
            obstacleTriggerInfoList = new ObstacleTriggerInfo[0];
    }

    //创建一个线性金币组（金币是地块自带的）
    public void CreateCoinSpline()
    {
        // Editor helper that adds a "金币" child at the group's origin, with identity rotation and
        // unit scale, on the "Item" layer.
        GameObject pickupGroupObj = new GameObject("金币");
        pickupGroupObj.transform.parent = transform;
        pickupGroupObj.transform.localPosition = Vector3.zero;
        pickupGroupObj.transform.localRotation = Quaternion.identity;
        pickupGroupObj.transform.localScale = Vector3.one;
        pickupGroupObj.layer = LayerMask.NameToLayer("Item");

        PickupSpawnGroup pickupGroup = pickupGroupObj.AddComponent<PickupSpawnGroup>();
        // The second component is looked up by the type name "SpawnCreater" through Type.GetType.
        pickupGroupObj.AddComponent(Type.GetType("SpawnCreater"));
        //加到group数组中
        List<PickupSpawnGroup> tmpList = new List<PickupSpawnGroup>();
        if (pickupGroups != null && pickupGroups.Length > 0)
        {
            tmpList.AddRange(pickupGroups);
        }
        tmpList.Add(pickupGroup);
        // The array is rebuilt with the new group appended at the end.
        pickupGroups = tmpList.ToArray();
    }

    public void CreateObstacleContainer()
    {
        //创建障碍组容器
        GameObject obsObj = new GameObject();
        // The new container sits at the group's origin with a trigger collider on the "Obstacle"
        // layer.
        obsObj.transform.parent = transform;
        obsObj.transform.localPosition = Vector3.zero;
        obsObj.transform.localRotation = Quaternion.identity;
        obsObj.transform.localScale = Vector3.one;
        BoxCollider obstacleCollider = obsObj.AddComponent<BoxCollider>();
        obsObj.layer = LayerMask.NameToLayer("Obstacle");
        obstacleCollider.isTrigger = true;
        ObstacleContainer obsContainer = obsObj.AddComponent<ObstacleContainer>();

        List<ObstacleContainer> list = new List<ObstacleContainer>();
        if (obstacleContainers != null && obstacleContainers.Length > 0)
        {
            list.AddRange(obstacleContainers);
        }
        list.Add(obsContainer);
        obstacleContainers = list.ToArray();
        // Every container is renamed and renumbered by position, so ids run 1..n after each call.
        // Adding a third container names it 障碍组容器3 with id 3 and rewrites the first two as 1 and
        // 2.
        for (int i = 0; i < obstacleContainers.Length; i++)
        {
            list[i].name = "障碍组容器" + (i + 1);
            list[i].containerId = (i + 1);
        }
    }

    public Transform GetObstacleContainerTrans(int id, bool isPlaying)
    {
        // Returns the first container whose containerId equals id, or null when none matches;
        // every caller then parents to the group itself.
        if (obstacleContainers != null)
        {
            for (int i = 0; i < obstacleContainers.Length; i++)
            {
                if (obstacleContainers[i] != null && obstacleContainers[i].containerId == id)
                {
                    // 两点移动 containers, and any lookup with isPlaying false, return the container's
                    // own transform. Otherwise each call adds a spline child and returns it.
                    if (obstacleContainers[i].type == ObstacleContainerType.两点移动 || !isPlaying)
                        return obstacleContainers[i].transform;
                    else
                    {
                        obstacleContainers[i].AddChildInSplineMode();
                        return obstacleContainers[i].Child;
                    }
                }
            }
        }
        return null;
    }

    public void TransObstacleGroupData(DataSerializableProxyBehavior target)
    {
        if (target == null)
            return;

        // The reverse of CreateObstacleGroup: copies this component's fields into the proxy's
        // ObstacleGroupData. Null source arrays become null in the data, and null obstacle or
        // container entries leave null slots.
        ObstacleGroupData data = (ObstacleGroupData)target.GetDataSerializable();
        data.canUseDriver = canUseDriver;
        data.ShowDistance = ShowDistance;
        if (obstacleInfoList != null)
        {
            data.obstacleInfoList = new ObstacleComponentFieldInfoData[obstacleInfoList.Length];
            for (int i = 0; i < obstacleInfoList.Length; i++)
            {
                if (obstacleInfoList[i] != null)
                {
                    data.obstacleInfoList[i] = new ObstacleComponentFieldInfoData();
                    ObstacleGroupTransition.TransObstacleComponentFiledInfoData(data.obstacleInfoList[i], obstacleInfoList[i]);
                }
            }
        }
        else
        {
            data.obstacleInfoList = null;
        }

        if (obstacleContainerList != null)
        {
            data.obstacleContainerList = new ObstacleContainerFieldInfoData[obstacleContainerList.Length];
            for (int i = 0; i < obstacleContainerList.Length; i++)
            {
                if (obstacleContainerList[i] != null)
                {
                    data.obstacleContainerList[i] = new ObstacleContainerFieldInfoData();
                    ObstacleGroupTransition.TransObstacleContainerFieldInfoData(data.obstacleContainerList[i], obstacleContainerList[i]);
                }
            }
        }

        if (propSpawnInfos != null)
        {
            data.propSpawnInfos = new PropSpawnInfoData[propSpawnInfos.Length];
            for (int i = 0; i < propSpawnInfos.Length; i++)
            {
                data.propSpawnInfos[i] = new PropSpawnInfoData();
                ObstacleGroupTransition.TransPropSpawnInfoData(data.propSpawnInfos[i], propSpawnInfos[i]);
            }
        }
        else
        {
            data.propSpawnInfos = null;
        }
        if (pickupGroups != null)
        {
            data.pickupGroups = new PickupSpawnGroupData[pickupGroups.Length];
            for (int i = 0; i < pickupGroups.Length; i++)
            {
                data.pickupGroups[i] = new PickupSpawnGroupData();
                ObstacleGroupTransition.TransPickupGroupData(data.pickupGroups[i], pickupGroups[i]);
            }
        }
        else
        {
            data.pickupGroups = null;
        }
        if (monsterInfoList != null)
        {
            data.monsterInfoList = new MonsterFieldInfoData[monsterInfoList.Length];
            for (int i = 0; i < monsterInfoList.Length; i++)
            {
                data.monsterInfoList[i] = new MonsterFieldInfoData();
                ObstacleGroupTransition.TransMonsterFieldInfoData(data.monsterInfoList[i], monsterInfoList[i]);
            }
        }
        else
        {
            data.monsterInfoList = null;
        }

        if (obstacleTriggerInfoList != null)
        {
            data.obstacleTriggerInfoList = new ObstacleTriggerInfoData[obstacleTriggerInfoList.Length];
            for (int i = 0; i < obstacleTriggerInfoList.Length; i++)
            {
                data.obstacleTriggerInfoList[i] = new ObstacleTriggerInfoData();
                ObstacleGroupTransition.TransObstacleTriggerData(data.obstacleTriggerInfoList[i], obstacleTriggerInfoList[i]);
            }
        }
        else
        {
            data.obstacleTriggerInfoList = null;
        }
    }
}
