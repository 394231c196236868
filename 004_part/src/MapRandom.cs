using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Collections.Generic;

public class MapConfig
{
    public int sceneID;
    public int mapID;
    public int obstacleID;
    public float speed;
    public float[] speeds;
    public int decorationID;
    public string info;
    public bool dontDestroy;

    public MapType type = MapType.指定;
    public int pathID = 1;
    public MapConfig(MapType type, int sceneID, int mapID, int obstacleID, float speed, int decorationID = 1, int pathID = 1, bool dontDestroy = false)
    {
        this.type = type;
        this.sceneID = sceneID;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
        this.decorationID = decorationID;
        this.pathID = pathID;
        this.dontDestroy = dontDestroy;
    }

    public MapConfig(MapType type, int sceneID, int mapID, int obstacleID, float speed, int decorationID = 1, int pathID = 1,
        float[] speeds = null, string info = null, bool dontDestroy = false)
    {
        this.type = type;
        this.sceneID = sceneID;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
        if (speeds != null)
        {
            // The caller's array is copied, so later edits to it do not change this config.
            this.speeds = new float[speeds.Length];
            Array.Copy(speeds, this.speeds, speeds.Length);
        }
        this.decorationID = decorationID;
        this.pathID = pathID;
        this.info = info;
        this.dontDestroy = dontDestroy;
    }
}

[Serializable]
public class MapContentArr
{
    public MapContent[] mapContents;
    public int SceneID = 1;
}

[Serializable]
public class MapContent
{
    public MapType type = MapType.指定;
    public int mapID = 1;
    public int obstacleID = 1;
    public float speed;
    public float[] speeds;
    public string info;
    public int decorationID = 1;
    public int pathID = 1;
    public bool dontDestroy;

    public MapContent()
    {
    }
    public MapContent(MapType type, int mapID, int obstacleID, float speed, int decorationID = 1, int pathID = 1)
    {
        this.type = type;
        this.mapID = mapID;
        this.obstacleID = obstacleID;
        this.speed = speed;
        this.decorationID = decorationID;
        this.pathID = pathID;

    }
    /// <summary>
    /// Expected forms are "A:map_obstacle:speed", "R:lib:speed", "Z:package:speed" and
    /// "Boss:speed". Any other prefix leaves the defaults in place.
    /// </summary>
    public MapContent(string maps)
    {
        string[] typeAndSpeed = maps.Split(':');
        if (typeAndSpeed[0] == "A")
        {
            type = MapType.指定;
            string[] ids = typeAndSpeed[1].Split('_');
            mapID = int.Parse(ids[0]);
            obstacleID = int.Parse(ids[1]);
            speed = float.Parse(typeAndSpeed[2]);
        }
        else if (typeAndSpeed[0] == "R")
        {
            type = MapType.随机;
            mapID = int.Parse(typeAndSpeed[1]);
            speed = float.Parse(typeAndSpeed[2]);
        }
        else if (typeAndSpeed[0] == "Z")
        {
            type = MapType.打组;
            mapID = int.Parse(typeAndSpeed[1]);
            speed = float.Parse(typeAndSpeed[2]);
        }
        else if (typeAndSpeed[0] == "Boss")
        {
            type = MapType.特殊;
            speed = float.Parse(typeAndSpeed[1]);
        }
    }
}
[Serializable]
public class MapLib
{
    private int[] mapIDs;
    private int[] obstacleIDs;
    private int[] decorationIDs;

    /// eg: 1_1,1_4,1_5,1_6,1_7
    public string maps = "3_1,3_2,3_3,3_4,3_5,3_15";
    /// eg: 概率出现
    public string info = "地图库描述";

    public MapLib()
    {
    }

    public MapLib(string maps, string info)
    {
        this.maps = maps;
        this.info = info;
    }

    public int GetMapID(int index)
    {
        if (mapIDs == null || mapIDs.Length == 0)
        {
            ParseData();
        }

        return mapIDs[index];
    }

    public int GetObstacleID(int index)
    {
        if (obstacleIDs == null || obstacleIDs.Length == 0)
        {
            ParseData();
        }

        return obstacleIDs[index];
    }

    public int GetDecorationID(int index)
    {
        if (decorationIDs == null || decorationIDs.Length == 0)
        {
            ParseData();
        }

        return decorationIDs[index];
    }

    public MapContent[] GetMapContentArray(float speed)
    {
        ParseData();
        // Every entry becomes a 指定 segment at the one given speed.
        MapContent[] mapConArr = new MapContent[mapIDs.Length];
        for (int i = 0; i < mapConArr.Length; i++)
        {
            mapConArr[i] = new MapContent(MapType.指定, mapIDs[i], obstacleIDs[i], speed, decorationIDs[i]);
        }
        return mapConArr;
    }

    /// <summary>
    /// Parsing stops at the first bad entry, and the error is only logged. Arrays can be left
    /// partly filled, with zeros after that point. A missing third field leaves decoration at 0.
    /// </summary>
    private void ParseData()
    {
        try
        {
            string[] host_ids = maps.Split(',');
            mapIDs = new int[host_ids.Length];
            obstacleIDs = new int[host_ids.Length];
            decorationIDs = new int[host_ids.Length];
            for (int i = 0; i < host_ids.Length; i++)
            {
                string[] ids_ = host_ids[i].Split('_');
                mapIDs[i] = int.Parse(ids_[0]);
                obstacleIDs[i] = int.Parse(ids_[1]);
                if (ids_.Length > 2)
                {
                    decorationIDs[i] = int.Parse(ids_[2]);
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }
    }

    public int Count
    {
        get
        {
            if (obstacleIDs == null || obstacleIDs.Length == 0)
            {
                ParseData();
            }

            return mapIDs.Length;
        }
    }
}

public class MapRandom : MonoBehaviour
{
    public static MapRandom self;
    public int SceneID;

    /// <summary>
    /// This is the length of the speeds array created for segments that define only one speed.
    /// </summary>
    public static int SPEED_NUM = 2;

    [HideInInspector]
    private int GroundID;
    [HideInInspector]
    private int ObstaclesID;
    [HideInInspector]
    private int DecorationID;
    [HideInInspector]
    private int PathID;
    [HideInInspector]
    public int[] sceneLoopCount;

    public int sceneNum = 3;

    public MapContentArr[] mapContentArrList = new MapContentArr[0];

    //---------------------------------------MapLibID数组-------------------------------
    public MapLib[] mapLib = new MapLib[]{
        new MapLib("3_1,3_2,3_3,3_4,3_5,3_15","纯岩石")
        };

    public MapLib[] mapPackage = new MapLib[]{
        new MapLib("1_16,1_17","连续螃蟹难")
        };

    public MapLib[] mapPackageIDsArr = new MapLib[]{
        new MapLib("1,2","连续螃蟹难")
        };
    //-----------------------------------------------------------------------------------

    private MapContent[] mapIndexTable;
    [HideInInspector]
    public int SceneMapId = 0;
    [HideInInspector]
    public int ArrayMapId = 0;
    [HideInInspector]
    public int RandomPackMapId = 0;


    MapLib m_mapLib;

    string roadStr = "";

    public bool isDebug;
    //是否绘制出装饰ID大小
    public bool isShowDecorationID;
    public bool isShowPathID;

    public int mapContentStartID = 0;
    public int mapContentEndID = 0;
    public bool useLoop=false;

    /// <summary>
    /// Debug runs can start at mapContentStartID, which is 1-based and clamped at 0. Normal runs
    /// always start at scene 1, segment 0.
    /// </summary>
    void Start()
    {
        self = this;
        // The array has one loop counter per scene entry, indexed by SceneID - 1.
        sceneLoopCount = new int[mapContentArrList.Length];
        //允许开场指定
        if (!isDebug)
        {
            SceneID = 1;
            SceneMapId = 0;
        }
        else
        {
            SceneMapId = mapContentStartID - 1;
            if (SceneMapId < 0) SceneMapId = 0;
        }
        // -1 means no package has been chosen yet for a 随机组 segment.
        RandomPackMapId = -1;
        ArrayMapId = 0;
    }
    [ContextMenu("GetAllSceneID")]
    public int[] GetAllSceneID()
    {
        int len = mapContentArrList.Length;
        int[] ids = new int[len];
        for (int i = 0; i < len; i++)
        {
            ids[i] = mapContentArrList[i].SceneID;
            Debug.Log(ids[i]);
        }
        return ids;
    }

    int LoadMapInfoPreMapID;
    [ContextMenu("GetAllMapID")]
    public void GetAllMapID(Dictionary<int, Dictionary<int, LoadMapInfo>> sceneMapList, Dictionary<int, MapRandom> forkMapRandomList)
    {
        for (int i = 0, len = mapContentArrList.Length; i < len; i++)
        {
            int sceneID = mapContentArrList[i].SceneID;

            MapContent[] mapContents = mapContentArrList[i].mapContents;
            // A SceneID that repeats across entries merges into the one existing dictionary.
            if (sceneMapList.ContainsKey(sceneID))
            {
                for (int j = 0; j < mapContents.Length; j++)
                {
                    GetMapContentMapIDS(mapContents[j], sceneMapList[sceneID], sceneMapList, forkMapRandomList);
                }
            }
            else
            {
                Dictionary<int, LoadMapInfo> mapIDs = new Dictionary<int, LoadMapInfo>();
                sceneMapList.Add(sceneID, mapIDs);
                
                for (int j = 0; j < mapContents.Length; j++)
                {                    
                    GetMapContentMapIDS(mapContents[j], mapIDs, sceneMapList, forkMapRandomList);
                }
            }
        }
    }

    /// <summary>
    /// id is 1-based. The result is the number of maps the scene will emit. A 打组 segment counts
    /// each map in its package, and a 随机组 segment adds the sizes of every candidate package, not
    /// just one.
    /// </summary>
    public int GetRoadCount(int id)
    {
        MapContent[] mapConArr = mapContentArrList[id-1].mapContents;

        int count = 0;
        for (int i = 0; i < mapConArr.Length; i++)
        {
            MapContent mapContent = mapConArr[i];
            switch (mapContent.type)
            {
                case MapType.指定:
                case MapType.随机:
                case MapType.特殊:
                case MapType.分叉路:
                    count++;
                    break;
                case MapType.打组:
                    // The id is checked against the package count before indexing. An id that is
                    // too large adds nothing.
                    if(mapContent.mapID>mapPackage.Length)
                    {
                        Debug.LogError("打组ID超过组数量");
                        break;
                    }
                    MapLib ml1 = mapPackage[mapContent.mapID - 1];
                    string[] mm1 = ml1.maps.Split(",".ToCharArray());
                    count += mm1.Length;
                    break;
                case MapType.随机组:
                    string[] randomMl = mapPackageIDsArr[mapContent.mapID - 1].maps.Split(",".ToCharArray());
                    for (int j = 0; j < randomMl.Length; j++)
                    {
                        int mapID = int.Parse(randomMl[j]);
                        MapLib mll = mapPackage[mapID - 1];
                        count += mll.maps.Split(",".ToCharArray()).Length;
                    }
                    break;
            }
        }
        Debug.Log("GetRoadCount:" + count);
        return count;
    }

    public MapConfig GetNextMapContent()
    {
        mapIndexTable = mapContentArrList[SceneID - 1].mapContents;

        if (isDebug)
        {
            // mapContentEndID is 1-based and SceneMapId is 0-based. With an end of 5, segments
            // 0..4 play before the debug range stops or restarts at mapContentStartID.
            if (SceneMapId > mapContentEndID - 1)
            {
                if (useLoop)
                {
                    SceneMapId = mapContentStartID - 1;
                    if (SceneMapId < 0) SceneMapId = 0;
                    ArrayMapId = 0;
                }
                else return null;
            }
        }

        // This is the end of the current scene. With looping on, SceneID moves to the next scene
        // and wraps from the last back to 1, and its loop counter goes up. Without looping the
        // sequence ends with null.
        if (SceneMapId >= mapIndexTable.Length)//一个Scene循环结束处理
        {
            if (useLoop)
            {
                sceneLoopCount[SceneID - 1]++;
                SceneMapId = 0;
                ArrayMapId = 0;
                SceneID++;
                if (SceneID > mapContentArrList.Length)
                    SceneID -= mapContentArrList.Length;
                // Recursing re-reads mapIndexTable for the new scene. If that scene has no
                // segments, the wrap continues into the scene after it.
                return GetNextMapContent();
            }
            else return null;
        }


        MapContent mapContent = mapIndexTable[SceneMapId];
        
        // Slot 0 gets the single speed and the other slots stay 0. The array is stored back on the
        // shared MapContent, so this happens only on the first visit and later calls reuse it.
        if (mapContent.speeds == null)
        {
            mapContent.speeds = new float[SPEED_NUM];
            mapContent.speeds[0] = mapContent.speed;
        }

        if (mapContent.type == MapType.指定)
        {
            SceneMapId++;
            return new MapConfig(mapContent.type, mapContentArrList[SceneID - 1].SceneID, mapContent.mapID, mapContent.obstacleID, mapContent.speed, mapContent.decorationID, mapContent.pathID, mapContent.speeds, null, mapContent.dontDestroy);
        }
        else if (mapContent.type == MapType.随机)
        {
            m_mapLib = mapLib[mapContent.mapID - 1];
            string[] mapMArr = m_mapLib.maps.Split(",".ToCharArray());
            roadStr = mapMArr[UnityEngine.Random.Range(0,mapMArr.Length)];
            ParseConfig(roadStr);
            mapMArr = null;
            SceneMapId++;
            // A random pick is reported as 指定 so that callers get a concrete map. Its ids come
            // from ParseConfig, not from the MapContent.
            return new MapConfig(MapType.指定, mapContentArrList[SceneID - 1].SceneID, GroundID, ObstaclesID, mapContent.speed, DecorationID, PathID, mapContent.speeds, null, mapContent.dontDestroy);
        }

        else if (mapContent.type == MapType.特殊 || mapContent.type == MapType.分叉路)
        {
            SceneMapId++;
            // These types carry no obstacle, so 0 is sent. info is passed on only for these types.
            return new MapConfig(mapContent.type, mapContentArrList[SceneID - 1].SceneID, mapContent.mapID, 0, mapContent.speed, mapContent.decorationID, mapContent.pathID, mapContent.speeds, mapContent.info, mapContent.dontDestroy);
        }

        else if (mapContent.type == MapType.打组)
        {
            m_mapLib = mapPackage[mapContent.mapID - 1];
            string[] mapMArr = m_mapLib.maps.Split(",".ToCharArray());

            // ArrayMapId survives between calls, so one 打组 segment yields one map per call.
            // SceneMapId moves on only after the whole package is out. For example, "1_16,1_17"
            // takes two calls.
            roadStr = mapMArr[ArrayMapId];
            ParseConfig(roadStr);

            ArrayMapId++;
            if (ArrayMapId >= mapMArr.Length)
            {
                SceneMapId++;
                ArrayMapId = 0;
            }
            return new MapConfig(MapType.指定, mapContentArrList[SceneID - 1].SceneID, GroundID, ObstaclesID, mapContent.speed, DecorationID, PathID, mapContent.speeds, null, mapContent.dontDestroy);
        }


        else if (mapContent.type == MapType.随机组)
        {
            string[] randomMl = mapPackageIDsArr[mapContent.mapID - 1].maps.Split(",".ToCharArray());
            // The package is chosen only once per 随机组 segment and then held until all its maps are
            // out. Resetting to -1 lets the next 随机组 segment draw again.
            if (RandomPackMapId < 0)
            {
                RandomPackMapId = UnityEngine.Random.Range(0, randomMl.Length);
            }
            // Entries in mapPackageIDsArr are 1-based indexes into mapPackage, not map ids.
            int randonTemp = int.Parse(randomMl[RandomPackMapId]);
            m_mapLib = mapPackage[randonTemp - 1];
            string[] mapMArr = m_mapLib.maps.Split(",".ToCharArray());

            roadStr = mapMArr[ArrayMapId];
            ParseConfig(roadStr);
            ArrayMapId++;
            if (ArrayMapId >= mapMArr.Length)
            {
                ArrayMapId = 0;
                RandomPackMapId = -1;
                SceneMapId++;
            }


            return new MapConfig(MapType.指定, mapContentArrList[SceneID - 1].SceneID, GroundID, ObstaclesID, mapContent.speed, DecorationID, PathID, mapContent.speeds, null, mapContent.dontDestroy);
        }
        return null;
    }

    /// <summary>
    /// The format is ground_obstacle[_decoration[_path]]. "3_15" gives ground 3, obstacle 15,
    /// decoration 0 and path 1. "1_16_2_4" gives decoration 2 and path 4.
    /// </summary>
    void ParseConfig(string str)
    {
        string[] mapInfo = str.Split('_');
        GroundID = int.Parse(mapInfo[0]);
        ObstaclesID = int.Parse(mapInfo[1]);
        if (mapInfo.Length >= 3)
            DecorationID = int.Parse(mapInfo[2]);
        else DecorationID = 0;
        if (mapInfo.Length >= 4)
            PathID = int.Parse(mapInfo[3]);
        else PathID = 1;
    }

    public int GetFirstSceneID()
    {
        return mapContentArrList[SceneID - 1].SceneID;
    }

    /// <summary>
    /// The segment index moves on and a package starts again from its first map.
    /// </summary>
    public MapConfig SkipMap(int skipNum)
    {
        SceneMapId += skipNum;
        ArrayMapId = 0;
        RandomPackMapId = -1;
        return GetNextMapContent();
    }

    /// <summary>
    /// Both ids are 1-based. Out of range returns null and leaves the current position unchanged.
    /// </summary>
    public MapConfig GotoNewSceneAndMap(int sceneId, int mapId)
    {
        if (sceneId > 0 && sceneId <= mapContentArrList.Length)
        {
            MapContentArr mapContentArr = mapContentArrList[sceneId - 1];
            if (mapContentArr != null)
            {
                if (mapId > 0 && mapId <= mapContentArr.mapContents.Length)
                {
                    SceneID = sceneId;
                    SceneMapId = mapId - 1;
                    ArrayMapId = 0;
                    RandomPackMapId = -1;
                    return GetNextMapContent();
                }
            }
        }
        return null;
    }

    public int GetSceneMapID()
    {
        return SceneMapId;
    }

    public int GetSceneMapCount(int sceneID)
    {
        // sceneID is 1-based. Invalid ids log an error and count as 0.
        if (sceneID <= mapContentArrList.Length && sceneID > 0)
        {
            return mapContentArrList[sceneID - 1].mapContents.Length;
        }
        else
        {
            Debug.LogError("sceneID：" + sceneID + "无效！");
            return 0;
        }
    }

    /// <summary>
    /// This returns to scene 1, segment 0, and clears the loop counters and the group state.
    /// </summary>
    public void ResetMapRandom()
    {
        SceneMapId = 0;
        SceneID = 1;
        for (int i = 0; i < sceneLoopCount.Length; i++)
        {
            sceneLoopCount[i] = 0;
        }
        RandomPackMapId = -1;
        ArrayMapId = 0;
    }

    void GetMapContentMapIDS(MapContent mapContent, Dictionary<int, LoadMapInfo> mapIDs, Dictionary<int, Dictionary<int, LoadMapInfo>> sceneMapList, Dictionary<int, MapRandom> forkMapRandomList)
    {
        switch (mapContent.type)
        {
            case MapType.指定:
                AddToMapDiction(mapIDs, mapContent.mapID);
                break;
            case MapType.打组:
                MapLib mapPackageItem = mapPackage[mapContent.mapID - 1];

                for (int i = 0; i < mapPackageItem.Count; i++)
                {
                    int mapID = mapPackageItem.GetMapID(i);
                    AddToMapDiction(mapIDs, mapID);
                }

                break;
            case MapType.随机:
                MapLib mapLibItem = mapLib[mapContent.mapID - 1];
                for (int i = 0; i < mapLibItem.Count; i++)
                {
                    int mapID = mapLibItem.GetMapID(i);
                    AddToMapDiction(mapIDs, mapID);                   
                }
                break;
            case MapType.随机组:

                string[] randomMl = mapPackageIDsArr[mapContent.mapID - 1].maps.Split(",".ToCharArray());

                for (int j = 0; j < randomMl.Length; j++)
                {
                    int mapIDTemp = int.Parse(randomMl[j]);
                    MapLib mapPackageItemTemp = mapPackage[mapIDTemp - 1];
                    for (int i = 0; i < mapPackageItemTemp.Count; i++)
                    {                        
                        int mapID = mapPackageItemTemp.GetMapID(i);
                        AddToMapDiction(mapIDs, mapID);
                    }
                }
                break;

            case MapType.分叉路:
                // info is a comma list of fork MapRandom ids. Each known id adds its own scenes
                // into the same sceneMapList. Negative ids are skipped without a log.
                string[] infos = mapContent.info.Split(',');
                for (int i = 0; i < infos.Length; i++)
                {
                    int mapRandomID = int.Parse(infos[i]);
                    if (mapRandomID >= 0 && forkMapRandomList.ContainsKey(mapRandomID))
                    {
                        MapRandom mapRandom = forkMapRandomList[mapRandomID];
                        mapRandom.GetAllMapID(sceneMapList, forkMapRandomList);
                    }
                    else
                    {
                        if (mapRandomID >= 0) Debug.LogError("MapRandom id = " + mapRandomID + "is not exist.");
                    }
                }
                break;
        }
    }
    //检查MapID是否异常过加载，异常地图会导致mapobject创建多个同样地图，可能引起bug
    void AddToMapDiction(Dictionary<int, LoadMapInfo> mapIDs, int mapID)
    {        
        if (!mapIDs.ContainsKey(mapID))
        {
            mapIDs.Add(mapID, new LoadMapInfo(mapID, 1));
        }
        else if(mapID== LoadMapInfoPreMapID)
        {
            mapIDs[mapID].num++;
            if (mapIDs[mapID].num > 3) mapIDs[mapID].num = 3;
        }
        // This field is kept across calls and scenes, so the last id of one segment can pair with
        // the first id of the next.
        LoadMapInfoPreMapID = mapID;       
    }
}

public class LoadMapInfo
{
    public int mapID;
    public int num;
    public LoadMapInfo(int mapID, int num)
    {
        this.mapID = mapID;
        this.num = num;
    }
}

/// <summary>
/// 指定 is fixed, 随机 is picked from mapLib, 打组 plays a mapPackage in order, 随机组 is one random package
/// from mapPackageIDsArr, and 特殊 and 分叉路 pass through.
/// </summary>
public enum MapType
{
    指定, 随机, 打组, 特殊, 随机组,分叉路
}
