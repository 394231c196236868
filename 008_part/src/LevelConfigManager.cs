/*
 * Holds settings for each level, assigned in the inspector or built from child objects.
 * InitLevelConfig takes a 1-based level id, applies that level's camera attributes and start
 * scene, and returns its MapRandom. Both builders read the children "Level1", "Level2", and so on,
 * in order, one per child.
 */
using UnityEngine;
using System;

[Serializable]
public class LevelConfig
{
    public MapRandom mapRandom;
    public GameObject prefab;
    public bool changeCamera = false;
    public int cameraAttriID = 0;
    public int skyboxMatID = 1;
    public int startSceneID = 1;
    public float npcShowDistance = 200;
}
//怪物的关卡配置
public class MonsterConfig
{
    MonsterWave[] waves;
}

public class MonsterWave
{
}



//默认的关卡场景，都放到这里！
public class LevelConfigManager : MonoBehaviour {
    static LevelConfigManager instance;
    public static LevelConfigManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<LevelConfigManager>();
            return instance;
        }
    }
    public LevelConfig[] levelConfigs;   
    public RoadAssetInfo[] roadAssetInfos;


    //初始化关卡配置
    public MapRandom InitLevelConfig(int levelID)
    {
        // levelID is 1-based; an id above the array length, or a null array, only logs and returns
        // null.
        if (levelConfigs!=null&&levelConfigs.Length >= levelID)
        {
            LevelConfig config = levelConfigs[levelID - 1];
            CameraFollow.Instance.SetCameraAttribute(config.cameraAttriID, false);
            StartCGCtrl.Instance.SetStartScene(config.startSceneID);
            return config.mapRandom;
        }
        else
        {
            DortanorLog.Log("关卡数据丢失！：" + levelID);
            return null;
        }
    }

    void AddLevelConfig()
    {
        // Makes one config per child and takes each MapRandom from the child "Level<i+1>", so the
        // children must be named in sequence from Level1.
        levelConfigs = new LevelConfig[transform.childCount];
        for (int i = 0; i < levelConfigs.Length; i++)
        {
            levelConfigs[i] = new LevelConfig();
            levelConfigs[i].mapRandom = transform.FindChild("Level" + (i+1)).GetComponent<MapRandom>();
        }
    }


    /// <summary>
    /// Context-menu action that gives each level exactly one fresh RoadAssetInfo, whose
    /// spawnObstacleNum GroundManager fills from that level's MapRandom.
    /// </summary>
    [ContextMenu("获取资源数据（关卡模式打包前点这里）")]
    public void InitRoadAssetInfo()
    {
        roadAssetInfos = new RoadAssetInfo[transform.childCount];
        for (int i = 0; i < roadAssetInfos.Length; i++)
        {
            Transform level = transform.FindChild("Level" + (i+1));
            RoadAssetInfo info = level.GetComponent<RoadAssetInfo>();
            while (info != null)
            {
                // DestroyImmediate removes the component at once, so the next GetComponent finds
                // any remaining duplicate instead of the same one again.
                GameObject.DestroyImmediate(info);
                info= level.GetComponent<RoadAssetInfo>();
            }
            info = level.gameObject.AddComponent<RoadAssetInfo>();
            roadAssetInfos[i] = info;
            GroundManager.Instance.GetMapAssetInfo(level.GetComponent<MapRandom>(), ref info.spawnObstacleNum);
        }
    }
}
