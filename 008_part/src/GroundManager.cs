using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 地面管理: lays the level's road ground by ground from its MapRandom (the level's, set by
/// InitLevelModel), each ground's start node on the end node of the one before, keeps
/// preloadGroundNum grounds laid from the player's, tells the player the track under him
/// (GetMoveDirection) and moves the current ground on as he crosses into the next one; the ground
/// left behind hides itself once far enough (Ground.SetOldFlag). Grounds come from AssetManager's
/// pool.
/// </summary>
public class GroundManager : MonoBehaviour
{
    static GroundManager instance;
    public static GroundManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<GroundManager>();
            return instance;
        }
    }

    /// <summary>
    /// 回收距离: the squared distance from a passed ground's end at which it is put away.
    /// </summary>
    public static float AddNextMapDistance = 2500f;

    public MapRandom mapRandom;
    /// <summary>
    /// 分叉路: the fork MapRandoms by the ids that a 分叉路 map's info names (the index here).
    /// </summary>
    public MapRandom[] forkMapRandoms;

    public int preloadGroundNum = 3;
    public bool isReverse = false;
    public int speedID = 0;
    /// <summary>
    /// 道路循环: while set, the last map is laid again instead of moving on in the level's road.
    /// </summary>
    public bool RoadLoop = false;
    public GroundType groundType = GroundType.Normal;
    public bool ShowTrackNodes = false;

    [HideInInspector]
    public Ground curGround;
    [HideInInspector]
    public Ground FirstGround;

    /// <summary>
    /// 当前场景: the scene (1-based) of the ground the player is on; the skybox follows it.
    /// </summary>
    public int SceneID
    {
        get { return curGround != null ? curGround.SceneID : 1; }
    }

    Ground lastGround;
    MapConfig lastConfig;
    TrackInfo trackInfo = new TrackInfo();
    bool hasTrackInfo;

    void Awake()
    {
        instance = this;
        if (mapRandom == null) mapRandom = GetComponent<MapRandom>();
    }

    /// <summary>
    /// 关卡模式: the road is the level's own (LevelConfigManager).
    /// </summary>
    public void InitLevelModel(int levelID)
    {
        MapRandom levelMap = LevelConfigManager.Instance.InitLevelConfig(levelID);
        if (levelMap != null) mapRandom = levelMap;
    }

    public Dictionary<int, MapRandom> GetMapRandomDict()
    {
        Dictionary<int, MapRandom> dict = new Dictionary<int, MapRandom>();
        if (forkMapRandoms != null)
        {
            for (int i = 0; i < forkMapRandoms.Length; i++)
            {
                if (forkMapRandoms[i] != null) dict.Add(i, forkMapRandoms[i]);
            }
        }
        return dict;
    }

    /// <summary>
    /// 关卡资源: the number of road segments the level's road places.
    /// </summary>
    public void GetMapAssetInfo(MapRandom map, ref int spawnObstacleNum)
    {
        spawnObstacleNum = 0;
        for (int i = 1; i <= map.mapContentArrList.Length; i++)
        {
            spawnObstacleNum += map.GetRoadCount(i);
        }
    }

    /// <summary>
    /// Lays the first ground at this object's place and the ones after it.
    /// </summary>
    public void Initialize()
    {
        isReverse = false;
        speedID = 0;
        hasTrackInfo = false;
        curGround = null;
        FirstGround = null;
        lastGround = null;
        MapConfig config = mapRandom.GetNextMapContent();
        Ground first = CreateGround(config);
        if (first == null)
        {
            DortanorLog.Log("GroundManager: 关卡没有地图！");
            return;
        }
        first.Reset(config.pathID);
        Align(first, transform);
        FirstGround = first;
        curGround = first;
        lastGround = first;
        lastConfig = config;
        for (int i = 1; i < preloadGroundNum; i++)
        {
            if (!AddNextGround()) break;
        }
        HowinLog.Log("GroundManager Initialize: " + first.name);
    }

    /// <summary>
    /// 下一段地图: lays the next map of the road after the last ground; false when the road has
    /// ended.
    /// </summary>
    bool AddNextGround()
    {
        MapConfig config = RoadLoop && lastConfig != null ? lastConfig : mapRandom.GetNextMapContent();
        if (config == null) return false;
        Ground ground = CreateGround(config);
        if (ground == null) return false;
        Attach(lastGround, ground, config.pathID);
        lastConfig = config;
        return true;
    }

    Ground CreateGround(MapConfig config)
    {
        if (config == null) return null;
        GameObject obj = AssetManager.Instance.GetRoad(config.sceneID, config.mapID);
        if (obj == null) return null;
        obj.SetActive(true);
        Ground ground = obj.GetComponent<Ground>();
        if (ground == null)
        {
            DortanorLog.Log(obj.name + " 没有Ground！");
            return null;
        }
        ground.sceneID = config.sceneID;
        ground.SceneID = config.sceneID;
        ground.SceneMapId = config.mapID;
        ground.key = obj.name;
        ground.moveSpeed = config.speed;
        ground.speeds = config.speeds;
        ground.obstacleID = config.obstacleID;
        ground.buildID = config.decorationID;
        ground.dontDestroy = config.dontDestroy;
        ground.isOld = false;
        ground.preGround = null;
        ground.nextGround = null;
        Obstacles obstacles = obj.GetComponent<Obstacles>();
        if (obstacles != null) obstacles.SetObstacleID(config.obstacleID, config.decorationID, ground.buildLoadType);
        return ground;
    }

    /// <summary>
    /// Hangs next after pre on the road it takes: the one pre keeps for it (keepRoadIDs), else its
    /// own map's road.
    /// </summary>
    void Attach(Ground pre, Ground next, int roadID)
    {
        if (pre.keepRoadID && pre.keepRoadIDs != null && pre.roadID - 1 < pre.keepRoadIDs.Length)
        {
            int keep = pre.keepRoadIDs[pre.roadID - 1];
            roadID = keep > 0 ? keep : pre.roadID;
        }
        pre.nextGround = next;
        next.preGround = pre;
        next.Reset(roadID);
        Align(next, pre.EndPoint);
        lastGround = next;
    }

    /// <summary>
    /// Turns and moves the ground so that its start node lies on end, facing the same way.
    /// </summary>
    void Align(Ground ground, Transform end)
    {
        Transform t = ground.transform;
        t.rotation = Quaternion.identity;
        t.position = Vector3.zero;
        Transform start = ground.StartPoint;
        Quaternion rot = end.rotation * Quaternion.Inverse(start.rotation);
        t.rotation = rot;
        t.position = end.position - rot * start.position;
    }

    /// <summary>
    /// 获取移动方向: the track under pos on the current ground, or on the ground ahead (which then
    /// becomes the current one when changeCurGround); off every ground, the last track found.
    /// </summary>
    public TrackInfo GetMoveDirection(Vector3 pos, bool changeCurGround, CharacterControl characterCtrl)
    {
        if (curGround == null) return GetLastTrackInfo();
        if (curGround.MoveDirection(pos, ref trackInfo, characterCtrl))
        {
            hasTrackInfo = true;
            return trackInfo;
        }
        Ground next = isReverse ? curGround.preGround : curGround.nextGround;
        if (next != null && next.MoveDirection(pos, ref trackInfo, characterCtrl))
        {
            hasTrackInfo = true;
            if (changeCurGround) EnterGround(next, characterCtrl);
            return trackInfo;
        }
        return GetLastTrackInfo();
    }

    public TrackInfo GetLastTrackInfo()
    {
        return hasTrackInfo ? trackInfo : null;
    }

    void EnterGround(Ground next, CharacterControl characterCtrl)
    {
        Ground old = curGround;
        curGround = next;
        old.SetOldFlag(true);
        HowinLog.Log("EnterGround: " + next.name);
        if (!isReverse) AddNextGround();
        CharacterEnterGroundEvent evt = new CharacterEnterGroundEvent(next);
        evt.playerControl = characterCtrl;
        GameEventDispatcher.dispatcherEvent(this, evt);
    }

    /// <summary>
    /// 反向: the player runs the road backwards (or forwards again); every laid ground scans its
    /// nodes from the other end.
    /// </summary>
    public void ReverseMoveDirection(bool reverse)
    {
        isReverse = reverse;
        for (Ground g = FirstLaid(); g != null; g = g.nextGround)
        {
            g.OnReverse();
        }
    }

    Ground FirstLaid()
    {
        Ground g = curGround;
        while (g != null && g.preGround != null) g = g.preGround;
        return g;
    }

    /// <summary>
    /// 换道后: the current ground's road changed (ChangeTrackNode), so the grounds after it are laid
    /// again on its new end.
    /// </summary>
    public void ResetNextMapByChangeTrack()
    {
        for (Ground g = curGround; g != null && g.nextGround != null; g = g.nextGround)
        {
            Align(g.nextGround, g.EndPoint);
        }
    }

    /// <summary>
    /// 跳转地图: the road goes on at scene sceneId's map mapId (1-based) of the level's road: the
    /// grounds laid after the current one (after the one after it when not changeCurGround) are put
    /// away and the road is laid again from there.
    /// </summary>
    public void ChangeCurGroundByConfig(int sceneId, int mapId, bool changeCurGround)
    {
        MapConfig config = mapRandom.GotoNewSceneAndMap(sceneId, mapId);
        if (config == null)
        {
            DortanorLog.Log("ChangeCurGroundByConfig 无效: " + sceneId + " " + mapId);
            return;
        }
        Ground keep = curGround;
        if (!changeCurGround && keep.nextGround != null) keep = keep.nextGround;
        Ground g = keep.nextGround;
        keep.nextGround = null;
        while (g != null)
        {
            Ground after = g.nextGround;
            PutAway(g);
            g = after;
        }
        lastGround = keep;
        Ground ground = CreateGround(config);
        if (ground == null) return;
        Attach(keep, ground, config.pathID);
        lastConfig = config;
        for (int i = 2; i < preloadGroundNum; i++)
        {
            if (!AddNextGround()) break;
        }
    }

    void PutAway(Ground ground)
    {
        ground.preGround = null;
        ground.nextGround = null;
        ground.isInScene = false;
        Obstacles obstacles = ground.GetComponent<Obstacles>();
        if (obstacles != null) obstacles.OnDisableObstacle();
        else AssetManager.Instance.addObject(ground.gameObject, true);
    }
}
