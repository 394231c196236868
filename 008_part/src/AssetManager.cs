/*
 * Keeps pools of road segment objects, one dictionary per theme, and hands them out on request.
 * LoadAsset starts a coroutine that asks GroundManager which maps are needed and how many copies
 * of each. It builds each copy from serialized segment data under Resources and stores it through
 * addObject, which parks it far above the scene and deactivates it, then raises loadPercent and
 * finally invokes the stored callback. getObject takes an idle copy from the pool first, then
 * builds a fresh segment, then instantiates a prefab. Awake must run before addObject or
 * getObject, since it creates the per-theme dictionaries.
 */
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using System.IO;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AssetManager : MonoBehaviour
{



    /// <summary>
    /// Indexed by theme number minus one; each dictionary maps an object name such as "Road_2_5" to
    /// the idle copies of that object.
    /// </summary>
    public Dictionary<string, List<GameObject>>[] dicArrys;
    [HideInInspector]
    public GameObject[] BossRoadList;
    [HideInInspector]
    public GameObject[] TutorialRoads;
    /// <summary>
    /// IsTutorialEnd compares the tutorial counter against this value, not against
    /// TutorialRoads.Length.
    /// </summary>
    public int tutorialRoadsNum = 3;

    public int SceneId = 1;


    /// <summary>
    /// Pooled objects are moved to this point so they stay out of view while they wait.
    /// </summary>
    private Vector3 initLocation = new Vector3(0f, 10000f, 0f);
    private Transform self;

    public int countThemes = 4;

    public float loadPercent = 0;


    void Awake()
    {      
        self = transform;
        // Theme numbers parsed from object names index this array as number minus one, so any
        // theme above countThemes makes addObject or getObject throw.
        dicArrys = new Dictionary<string, List<GameObject>>[countThemes];
        for (var i = 0; i < countThemes; i++)
        {
            dicArrys[i] = new Dictionary<string, List<GameObject>>();
        }
    }
    /// <summary>
    /// Keyed by prefab name; it stays null until ImportLightData runs, and AddLightData does
    /// nothing before then.
    /// </summary>
    Dictionary<string, PrefabLightData> lightList;
    public void ImportLightData()
    {
        // The XML is read only once; later calls only log the count. A duplicate prefabName in the
        // XML makes Add throw.
        if (lightList == null)
        {
            var list = ImportXMLDataInPlayingMode("U3D Tools/AssetDataUtils/PrefabLightConfig");
            lightList = new Dictionary<string, PrefabLightData>();
            if (list != null)
                for (int i = 0; i < list.Count; i++)
                {
                    lightList.Add(list[i].prefabName, list[i]);
                }
        }
        DortanorLog.Log("导入光照数据 " + lightList.Count + "个");
    }

    List<PrefabLightData> ImportXMLDataInPlayingMode(string path)
    {
        // Resources.Load takes paths without an extension, so a trailing ".xml" is stripped first.
        if (path.EndsWith(".xml"))
        {
            path = path.Substring(0, path.Length - 4);
        }
        var myAsset = Resources.Load(path);
        if (myAsset != null)
        {
            // The asset's text is re-encoded as UTF-8 and deserialized from a memory stream into
            // the list; null is returned when the resource is absent.
            var myString = myAsset.ToString();
            XmlSerializer serializer = new XmlSerializer(typeof(List<PrefabLightData>));
            UTF8Encoding myUTF8 = new UTF8Encoding();
            byte[] myByte = myUTF8.GetBytes(myString);
            MemoryStream memStream = new MemoryStream(myByte);
            XmlTextWriter myXmlKeyWriter = new XmlTextWriter(memStream, System.Text.Encoding.UTF8);
          
            return (List<PrefabLightData>)serializer.Deserialize(memStream);
        }
        else
        {
            return null;
        }
    }

    void AddLightData(GameObject obj)
    {
        if (lightList == null) return;
        // Instantiated copies carry a "(Clone)" suffix, which is removed so the name matches the
        // config keys.
        string name = obj.name.Replace("(Clone)", "");
        if (lightList.ContainsKey(name))
        {
            Renderer[] renders = obj.GetComponentsInChildren<Renderer>(true);
            for (int i = 0; i < renders.Length; i++)
            {
                // The length check runs on the first renderer, so a count mismatch logs and
                // returns before any renderer is changed.
                if (renders.Length != lightList[name].lightmapIndex.Length)
                {
                    DortanorLog.Log(name + "灯光数据错误");
                    return;
                }
                // Renderers are paired with entries by their order from GetComponentsInChildren,
                // with inactive children included.
                renders[i].lightmapIndex = lightList[name].lightmapIndex[i];
                renders[i].lightmapScaleOffset = lightList[name].lightmapScaleOffset[i];
            }
        }
    }

    public OnAssetLoaded assetLoadedCallBack;
    /// <summary>
    /// The callback is kept in a field because the loading coroutine invokes it only after all
    /// loading has finished.
    /// </summary>
    public void LoadAsset(OnAssetLoaded callBack)
    {
        assetLoadedCallBack = callBack;


        loadPercent = 0;
        StartCoroutine(LoadSceneAsset());
    }
    //直接加载当前关卡的地图资源
    IEnumerator LoadDefenseSceneAsset()
    {
        DortanorLog.Log("StartCoroutine LoadSceneAsset");
        ImportLightData();

        var config=DefenseLevelConfigManager.Instance.levelConfig;



        // Loads the prefab "Scenes/Level_<id>" for the current defense level and applies the light
        // data to the object named by its PrefabLightObj component.
        GameObject objSceneLoad = (GameObject)Resources.Load("Scenes/Level_"+config.id, typeof(GameObject));
        if (objSceneLoad != null)
        {
            var cloneObj = Instantiate(objSceneLoad) as GameObject;
            cloneObj.name = objSceneLoad.name;
            if (cloneObj.GetComponent<PrefabLightObj>() != null)
                AddLightData(cloneObj.GetComponent<PrefabLightObj>().prefabLightObj);
            objSceneLoad = null;

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            DortanorLog.Log("Scenes/Level_" + config.id+ " 不存在！");
        }
        // Progress is set to 0.9 whether or not the prefab was found.
        loadPercent = 0.9f;
        Resources.UnloadUnusedAssets();
        DortanorLog.Log("LoadSceneAsset End!");


        assetLoadedCallBack.Invoke();
    }

    IEnumerator LoadSceneAsset()
    {
        DortanorLog.Log("StartCoroutine LoadSceneAsset");
        System.GC.Collect();
        // The outer key is a theme id and the inner key a map id; each LoadMapInfo's num says how
        // many copies to pool.
        var dict=new Dictionary<int, Dictionary<int, LoadMapInfo>>();
        GroundManager.Instance.mapRandom.GetAllMapID(dict,GroundManager.Instance.GetMapRandomDict());
        // total counts map ids across all themes, and each map that is found adds 0.6/total to
        // loadPercent; for example, 3 maps add 0.2 each.
        int total = 0;
        foreach (var key in dict.Keys)
        {
            total += dict[key].Keys.Count;
        }
        int loaded = 0;
        foreach (var key in dict.Keys)
        {
            foreach (var mapId in dict[key].Keys)
            {
               var roadName = "Road_" + key + "_" + mapId;
              var  roadObj = GetRoadSystemObj(roadName);

                if (roadObj != null)
                {
                    var num = dict[key][mapId].num;
                    for (var i = 1; i <= num; i++)
                    {
                        // The first copy reuses the object already built to test that the segment
                        // exists; each later copy builds the segment again.
                        if (i == 1) addObject(roadObj);
                        else addObject(GetRoadSystemObj(roadName));
                        loaded++;
                    }
                    loadPercent += 0.6f / total;
                    roadObj = null;
                    // Yields once per map so that loading is spread over frames.
                    yield return 1;
                }
                else
                {
                    DortanorLog.Log("Scene" + key + "/Road_" + key + "_" + mapId + " 不存在！");
                }
                
            }
        }
        // Set to exactly 0.6 at the end, so missing maps, which add nothing, still leave progress
        // at 0.6.
        loadPercent = 0.6f;
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        DortanorLog.Log("LoadSceneAsset End! Total Loaded Num : " + loaded);
        assetLoadedCallBack.Invoke();
    }
    private string RoadAssetPath(int sceneID, int mapID)
    {
        return "Scene" + sceneID + "/Road_" + sceneID + "_" + mapID;
    }
    private string TutorialRoadAssetPath(int roadID)
    {
        return "Tutorial/Tutorial_"+roadID;
    }

    int tutorialId;
    /// <summary>
    /// Returns TutorialRoads in order and activates each one; once all have been handed out, it
    /// keeps returning the first. Throws if TutorialRoads is empty.
    /// </summary>
    public GameObject GetTutorialRoad()
    {
        var road = TutorialRoads[0];
        if (tutorialId < TutorialRoads.Length)
        {
            road = TutorialRoads[tutorialId++];
        }
        road.SetActive(true);
        return road;
    }
    public bool IsTutorialEnd()
    {
        return tutorialId>=tutorialRoadsNum;
    }
    //level拆分为主题和线路 

    static AssetManager instance;
    /// <summary>
    /// Found in the scene on first access; if no AssetManager exists it stays null and the search
    /// runs again on the next access.
    /// </summary>
    public static AssetManager Instance
    {
        get
        {
            if (instance == null) instance = FindObjectOfType<AssetManager>();
            return instance;
        }
    }


    /// <summary>
    /// Builds an empty root named after the segment with a child "model" at identity local
    /// transform, then RoadModelConfig builds the chunk under both. Returns null when there is no
    /// segment data.
    /// </summary>
    GameObject GetRoadSystemObj(string segmentName)
    {
        Segment s = AssetManager.LoadRoadSystemSegment(segmentName);
        if (s == null) return null;
        var roadObj = new GameObject(segmentName);
        var modelObj = new GameObject("model").transform;
        modelObj.parent = roadObj.transform;
        modelObj.localPosition = Vector3.zero;
        modelObj.localRotation = Quaternion.identity;
        modelObj.localScale = Vector3.one;
         RoadModelConfig.CreateChunkFromSegmentGenerators(s, roadObj.transform,modelObj);
        return roadObj;
    }

    public static Segment LoadRoadSystemSegment(string segmentName)
    {
        // Looks under Resources/Segments and returns null when the asset is missing.
        TextAsset asset = Resources.Load("Segments/" + segmentName, typeof(TextAsset)) as TextAsset;

        if (asset == null)
        {
            return null;
        }

        // Deserialize
        Segment segment = (Segment)DataSerializer.Deserialize(asset.bytes, SegmentFactory.Instance);
        segment.id = asset.name;

        // The bytes are already deserialized, so the text asset is released right away.
        Resources.UnloadAsset(asset);

        return segment;
    }

    /// <summary>
    /// 当地图关闭时将地图放到一处
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="isActive"></param>

    public void addObject(GameObject _obj, bool isActive = true)
    {
        
        // The object is moved to the parking point before anything else, even if it is destroyed
        // or left unpooled below.
        _obj.transform.position = initLocation;
        // Objects whose name starts with "Tutorial" are destroyed instead of pooled.
        if (_obj.name.IndexOf("Tutorial") == 0)
        {
            Destroy(_obj);
            return;
        }
        _obj.name = _obj.name.Replace("(Clone)", "");
        string _tag = _obj.name;
        // Names must look like "Road_<theme>_<id>": "Road_2_5" goes under "Map2" into dicArrys[1].
        // A name without an underscore is moved but neither pooled nor deactivated, and a
        // non-numeric second part makes int.Parse throw.
        string[] strs = _tag.Split('_');
        if (strs.Length == 1) return;
        int index= int.Parse(strs[1]);
        // Pooled objects are grouped under a child "Map<theme>", which is created on first use.
        Transform transFather = self.FindChild("Map" + index);
        if (transFather == null)
        {
            transFather = new GameObject("Map" + index).transform;
            transFather.parent = self;
        }
        _obj.transform.parent = transFather;

        if (dicArrys[index - 1].TryGetValue(_tag, out tmpList))
        {
            // On low-quality, low-end devices outside level mode, at most one idle copy per name
            // is kept and extra copies are destroyed.
            if (QualityManager.isLow && !GameControl.Instance.isLevelMode && SDKManager.instance.lowDevice)
            {
                if (tmpList.Count > 0)
                {
                    Destroy(_obj);
                }
                else
                {
                    tmpList.Add(_obj);
                }
            }
            else
            {
                // Otherwise the same object is never listed twice.
                if (tmpList.Contains(_obj))
                {
                    DortanorLog.Log(_obj + "already exist");
                }
                else tmpList.Add(_obj);
            }
        }
        else
        {
            tmpList = new List<GameObject>();
            tmpList.Add(_obj);
            dicArrys[index - 1].Add(_tag, tmpList);
        }
        // Deactivated last, so it stays hidden until getObject hands it out.
        _obj.SetActive(false);
    }

    /// <summary>
    /// Shared scratch list that addObject and getObject use as the TryGetValue output.
    /// </summary>
    List<GameObject> tmpList;
    /// <summary>
    /// 根据graph底面传进来的各个参数得到对应的地图资源
    /// </summary>
    /// <param name="themeId"></param>
    /// <param name="id"></param>
    /// <returns></returns>

    public GameObject GetRoad(int themeId, int id = 1)
    {
        DortanorLog.Log("GetRoad:" + themeId + " " + id);
        return getObject("Road_" + themeId + "_" + id);
    }

    public Dictionary<int, List<int>> UsedObstaclesInfoDict;


    /// <summary>
    /// Returns a pooled copy detached from its "Map" parent but still inactive and at the parking
    /// point, so the caller must activate and place it. Returns null when no pool entry, segment
    /// data or prefab exists.
    /// </summary>
    public GameObject getObject(string _tag)
    {
        GameObject obj;
        // The tag's second part must be a numeric theme id.
        int index = int.Parse(_tag.Split('_')[1]);
        if (dicArrys[index - 1].TryGetValue(_tag, out tmpList))
        {
            if (tmpList.Count > 0)
            {
                obj = tmpList[0];
                tmpList.RemoveAt(0);
                obj.transform.parent = null;
                return obj;
            }
        }
      obj = GetRoadSystemObj(_tag);
      if (obj != null)
          return obj;
        // On this last fallback the instantiated prefab logs an error with its clone name before
        // it is renamed to the tag.
        GameObject objRoadLoad = (GameObject)Resources.Load("Scene" + index + "/" + _tag, typeof(GameObject));

        if (objRoadLoad != null)
        {
            obj = Instantiate(objRoadLoad) as GameObject;
            DortanorLog.Error("*********map: " + obj.name + " error********");
            obj.name = _tag;
            Resources.UnloadUnusedAssets();
            if (obj != null)
                return obj;
        }
        else
        {        
            DortanorLog.Log("Scene" + index + "/" + _tag + " 不存在!");
        }
        return null;
    }



}
