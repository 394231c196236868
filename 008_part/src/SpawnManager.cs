/*
 * Keeps a name-keyed pool of inactive GameObjects, fills it from a level's preloading data, and
 * hands out instances from it. Initialize creates the pool and starts the LoadAsset coroutine.
 * LoadAsset instantiates coins, then the builds, obstacles and monsters the level lists, parks
 * each copy at height 1000, deactivated under this object, and reports progress to AssetManager
 * before invoking the callback. The Get methods take the first pooled copy whose key matches a
 * prefab name, or instantiate a new one. PutbackSpawnObject and AddObjectToPool return copies to
 * the pool. Pool keys are object names, so a copy must carry its prefab's name to be reused.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class SpawnManager : MonoBehaviour {
	/// <summary>
	/// Invoked once, at the end of LoadAsset.
	/// </summary>
	public delegate void LoadSceneAssetCallback();

	/// <summary>
	/// Resources folders tried in order by LoadAllPath for obstacle prefabs.
	/// </summary>
	public static string[] obstaclePath = { "障碍物/场景装饰障碍", "障碍物/跑酷" };
	public static string[] buildPath = { "装饰物/Test" };


	/// <summary>
	/// Obstacle prefabs indexed by obstacle ID minus one. LoadAsset replaces this array and fills
	/// only the slots the level's data names.
	/// </summary>
	public GameObject[] prefabs;
	public string[] prefabNames;
	/// <summary>
	/// Index 0 is the coin that LoadAsset preloads CoinNum times. Spawn IDs are index plus one, as
	/// UpdateObstacleID assigns them.
	/// </summary>
	public GameObject[] pickups;
	public GameObject[] props;
	public GameObject[] bossPrefabs;
	public GameObject[] monsterPrefabs;
	public string[] monsterNames;
	public GameObject[] bulletPrefabs;

    /// <summary>
    /// LoadAsset lowers this to 100 on low quality, and the new value stays on the component.
    /// </summary>
    public int CoinNum = 200;

	public static string[] enemyPath = { "怪物/射击/俯视角", "怪物/射击/正视角" };

	/// <summary>
	/// Maps an object name without "(Clone)" to its inactive copies, and the front copy is handed
	/// out first. It is null until Initialize runs, so every pool method needs Initialize called
	/// first.
	/// </summary>
	public Dictionary<string, List<GameObject>> objectDicPool;

	private static SpawnManager instance;
	/// <summary>
	/// When this is unset, the putback methods destroy the object instead of pooling it.
	/// </summary>
	private Transform self;
	private LoadSceneAssetCallback callback;

	/// <summary>
	/// Filled by LoadAsset from buildDataList and searched by name in GetBuildPrefab.
	/// </summary>
	public GameObject[] builds;
	public string[] buildsName;

	public bool isStringMode = false;

	/// <summary>
	/// Scratch fields shared by several methods. Each call overwrites them, so their values only
	/// hold within one call.
	/// </summary>
	private List<GameObject> tmpList;
	private GameObject obj;

	void Awake() {
		instance = this;
		self = transform;
	}

	/// <summary>
	/// Falls back to a scene search when Awake has not yet set the instance.
	/// </summary>
	public static SpawnManager Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<SpawnManager>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Replaces the pool with an empty dictionary, so objects pooled earlier can no longer be
	/// reached through it.
	/// </summary>
	public void Initialize(LoadSceneAssetCallback _callback) {
		objectDicPool = new Dictionary<string, List<GameObject>>();
		callback = _callback;
		StartCoroutine("LoadAsset");
	}

    public GameObject[] effects;
    /// <summary>
    /// Level IDs for which extra player models are pooled.
    /// </summary>
    public int[] preloadPlayerModelsLevels;               //需要预加载玩家模型的关卡
    /// <summary>
    /// Progress math: the coins add 0.1 in total, then loadPercent jumps to 0.7. Every third level
    /// entry sets it to 0.7 + 0.3 * cur / total. For example, with total 10 and cur 6 it becomes
    /// 0.88. The yields spread the instantiation across frames.
    /// </summary>
    IEnumerator LoadAsset() {
        HowinLog.Log("SpawnManager LoadAsset");
        // Each coin copy is renamed to the prefab's name, so its pool key matches pickups[0].name.
        string coin = pickups[0].name;

        if (QualityManager.isLow) CoinNum = 100;
        for (int i = 0; i < CoinNum; i++) {
            GameObject tmpobj = GameObject.Instantiate(pickups[0], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
            tmpobj.name = coin;
            AddObjectToPool(tmpobj);
            // With CoinNum 200, each step adds 0.0005, which sums to 0.1.
            AssetManager.Instance.loadPercent += 0.1f / CoinNum;
            // This yields at i = 0, 10, 20 and so on, which is 20 frames for 200 coins.
            if (i % 10 == 0) yield return 1;
        }

        AssetManager.Instance.loadPercent = 0.7f;

		PreloadingData data = null;
        // The file name comes from the current levelID. If no data loads, all three lists are
        // skipped.
        data = XMLReader<PreloadingData>.ImportXMLDataInPlayingMode("PreloadingData/Level" + LevelModelManager.Instance.levelID);

        if (data != null) {
            // total only scales progress. When it is zero, no loop body runs, so it is never
            // divided by.
            int total = data.buildDataList.Count + data.obstacleDataList.Count + data.monsterDataList.Count;
            int cur = 0;

            builds = new GameObject[data.buildDataList.Count];
            buildsName = new string[builds.Length];
            for (int i = 0; i < builds.Length; i++) {
                buildsName[i] = data.buildDataList[i].buildName;
                builds[i] = LoadAllPath(buildPath, buildsName[i]);
                if (builds[i] == null) {
                    HowinLog.Error("Build: " + buildsName[i]);
                    continue;
                }
                // On low quality, a build asked for more than 5 times gets only 5 copies.
                if (QualityManager.isLow && data.buildDataList[i].count > 5) {
                    for (int j = 0; j < 5; j++) {
                        GameObject tmpobj = GameObject.Instantiate(builds[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                        tmpobj.name = buildsName[i];
                        // The name is set before putback, so the copy is keyed by buildsName.
                        PutbackSpawnObject(tmpobj);   
                    }
                } else {
                    for (int j = 0; j < data.buildDataList[i].count; j++) {
                        GameObject tmpobj = GameObject.Instantiate(builds[i], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                        tmpobj.name = buildsName[i];
                        PutbackSpawnObject(tmpobj);   
                    }
                }

                // An entry that failed to load leaves through continue, so it never advances cur.
                if (++cur % 3 == 0) {
                    AssetManager.Instance.loadPercent = 0.7f + 0.3f * cur / total;
                    yield return 1;
                }
            }

            // Sized to prefabNames and indexed by 1-based obstacle ID. Slots not in
            // obstacleDataList stay null, which GetSpawnObject checks.
            prefabs = new GameObject[prefabNames.Length];
            for (int i = 0; i < data.obstacleDataList.Count; i++) {
                prefabs[data.obstacleDataList[i].obstacleID - 1] = LoadAllPath(obstaclePath, prefabNames[data.obstacleDataList[i].obstacleID - 1]);
                if (prefabs[data.obstacleDataList[i].obstacleID - 1] == null) {
                    HowinLog.Error("Obstacle: " + data.obstacleDataList[i].obstacleID);
                    continue;
                }
                if (QualityManager.isLow && data.obstacleDataList[i].count > 5) {
                    for (int j = 0; j < 5; j++) {
                        GameObject tmpobj = GameObject.Instantiate(prefabs[data.obstacleDataList[i].obstacleID - 1], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                        tmpobj.name = prefabNames[data.obstacleDataList[i].obstacleID - 1];
                        PutbackSpawnObject(tmpobj);   
                    }
                } else {
                    for (int j = 0; j < data.obstacleDataList[i].count; j++) {
                        GameObject tmpobj = GameObject.Instantiate(prefabs[data.obstacleDataList[i].obstacleID - 1], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                        tmpobj.name = prefabNames[data.obstacleDataList[i].obstacleID - 1];
                        PutbackSpawnObject(tmpobj);   
                    }
                }
                
                if (++cur % 3 == 0) {
                    AssetManager.Instance.loadPercent = 0.7f + 0.3f * cur / total;
                    yield return 1;
                }
            }

            // monsterDataList holds plain 1-based IDs, and each listed monster gets a single
            // pooled copy.
            monsterPrefabs = new GameObject[monsterNames.Length];
            for (int i = 0; i < data.monsterDataList.Count; i++) {
                monsterPrefabs[data.monsterDataList[i] - 1] = LoadAllPath(enemyPath, monsterNames[data.monsterDataList[i] - 1]);
                if (monsterPrefabs[data.monsterDataList[i] - 1] == null) {
                    HowinLog.Error("Monster: " + data.monsterDataList[i]);
                    continue;
                }
                for (int j = 0; j < 1; j++) {
                    GameObject tmpobj = GameObject.Instantiate(monsterPrefabs[data.monsterDataList[i] - 1], new Vector3(0, 1000, 0), Quaternion.identity) as GameObject;
                    tmpobj.name = monsterNames[data.monsterDataList[i] - 1];
                    PutbackSpawnObject(tmpobj);
                }
                
                if (++cur % 3 == 0) {
                    AssetManager.Instance.loadPercent = 0.7f + 0.3f * cur / total;
                    yield return 1;
                }
            }
        }



        // Only the first matching level entry counts because of the break. When the conditions
        // hold, Players/Player_1 to Player_7 are loaded except the current role's. For example,
        // index 2 skips Player_3. PutbackSpawnObject strips "(Clone)", so each copy is keyed
        // "Player_N" for GetPlayerModelFromPool.
        for (int i = 0; i < preloadPlayerModelsLevels.Length; i++) {
            if (LevelModelManager.Instance.levelID == preloadPlayerModelsLevels[i]) {
                if (LTUIInterface.instance != null && !LTUIInterface.instance.HasGotGameGifts()) {
                    int index = GameDataManager.getCurrentRoleIndex();
                    for (int j = 0; j < 7; j++) {
						if (index == j) 	continue;
						GameObject obj;
						obj = GameObject.Instantiate(Resources.Load("Players/Player_" + (j + 1), typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
						PutbackSpawnObject(obj);
                    }
                }
                break;
            }
        }

        yield return 1;

        // Unloads unused resources and collects garbage after pooling, before the callback runs.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
		HowinLog.Log("SpawnManager LoadAsset Finish");
		if (callback != null) callback();     
    }

    /// <summary>
    /// spawnID is 1-based and only its upper bound is checked. A value of 0 or less, or a null
    /// array, throws inside the try, and the method logs and returns null.
    /// </summary>
    public GameObject GetSpawnObject(SpawnType type, int spawnID) {
        try {
            switch (type) {
                case SpawnType.收集物:
                    if (spawnID <= pickups.Length && pickups[spawnID - 1] != null) {
						return GetSpawnObjectByPrefab(pickups[spawnID-1],false);
                    }
                    break;
                case SpawnType.障碍物:
                    if (spawnID <= prefabs.Length && prefabs[spawnID - 1] != null) {
						return GetSpawnObjectByPrefab(prefabs[spawnID-1],false);
					}
                    break;
				case SpawnType.道具:
					if (props != null && spawnID <= props.Length && props[spawnID - 1] != null) {
						return GetSpawnObjectByPrefab(props[spawnID-1],false);
                    }
                    break;
                case SpawnType.怪物:
                    if (monsterPrefabs != null && spawnID <= monsterPrefabs.Length &&
                        monsterPrefabs[spawnID - 1] != null) {
                        return GetSpawnObjectByPrefab(monsterPrefabs[spawnID - 1],false);
                    }
                    break;
            }
        } catch (Exception e) {
            Debug.Log(e.Message);
        }
        return null;
    }
	/// <summary>
	/// Takes the oldest pooled copy, since putbacks append to the list, and detaches it from the
	/// pool. The copy stays inactive. A new instance is named after the prefab so it pools under
	/// the same key later. Lightmap data is applied in both cases.
	/// </summary>
	public GameObject GetSpawnObjectByPrefab (GameObject prefab, bool isBuild=false) {
		try {
			if (objectDicPool.TryGetValue (prefab.name, out tmpList)) {
				if (tmpList.Count > 0) {
					obj = tmpList [0];
					tmpList.RemoveAt (0);
					obj.transform.parent = null;

					AddLightData (obj);
					return obj;
				}
			}
			
			obj = (GameObject)GameObject.Instantiate (prefab, new Vector3 (0, 1000, 0), Quaternion.identity);
			AddLightData (obj);
			obj.name = prefab.name;
			return obj;
		} catch (Exception e) {
			Debug.Log (e.Message);
			return null;
		}
	}
	
	/// <summary>
	/// Follows the same take-or-instantiate pattern with 1-based bossID, but applies no lightmap
	/// data.
	/// </summary>
	public GameObject GetBossObject (int bossID) {
		try {
			if (objectDicPool.TryGetValue (bossPrefabs [bossID - 1].name, out tmpList)) {
				if (tmpList.Count > 0) {
					obj = tmpList [0];
					tmpList.RemoveAt (0);
					obj.transform.parent = null;
					
					return obj;
				}
			}
			
			obj = (GameObject)GameObject.Instantiate (bossPrefabs [bossID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			obj.name = bossPrefabs [bossID - 1].name;
			return obj;
		} catch (Exception e) {
			Debug.Log (e.Message);
			return null;
		}
	}

	
	
	/// <summary>
	/// Unlike the other getters, a pooled copy keeps the pool as its parent, and no lightmap data
	/// is applied.
	/// </summary>
	public GameObject GetObjectFromPool (int ID) {
		try {
			if (prefabs [ID - 1] == null) {
				HowinLog.Log("ID: "+ID+" 的障碍物不存在！");
				return null;
			}

			if (objectDicPool.TryGetValue (prefabs [ID - 1].name, out tmpList)) {
				if (tmpList.Count > 0) {
					obj = tmpList [0];
					tmpList.RemoveAt (0);
					return obj;
				}
			}
			
			obj = (GameObject)GameObject.Instantiate (prefabs [ID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			obj.name = prefabs[ID-1].name;
			HowinLog.Log("Instantiate : "+obj);


			return obj;
		} catch (Exception e) {
			Debug.Log (e.Message);
			return null;
		}
	}
	
	
	/// <summary>
	/// Keys by the name exactly as given, without stripping "(Clone)", and logs repeats.
	/// </summary>
	public void AddObjectToPool (GameObject obj) {
		if(self == null) {
			Destroy(obj);
			return;
		}
		if (obj == null)
			return;

		if(obj.activeSelf)
			obj.SetActive(false);
		obj.transform.parent = self;
		if (objectDicPool.TryGetValue (obj.name, out tmpList)) {
			// This check keeps a copy from being listed twice, which would let two callers receive
			// the same instance.
			if (tmpList.Contains (obj)){
				HowinLog.Log(obj+" already exist");
			}else{
				tmpList.Add (obj);
			}
		} else {
			tmpList = new List<GameObject> ();
			tmpList.Add (obj);
			objectDicPool.Add (obj.name, tmpList);
		}
	}
	
	
	/// <summary>
	/// Indexes prefabs directly by the enum's integer value, 0-based, and bypasses the pool.
	/// </summary>
	public GameObject GetSpawnObjectInEdit (SpawnType type) {
		GameObject go = null;
		if (prefabs [(int)type] != null) {
			go = (GameObject)GameObject.Instantiate (prefabs [(int)type], new Vector3 (0, 1000, 0), Quaternion.identity);
		}
		return go;
	}
	
	/// <summary>
	/// Accepts IDs from 1 to prefabs.Length. Any other value is logged and yields null.
	/// </summary>
	public GameObject GetSpawnObjectInEdit (int ID) {
		GameObject go = null;
		if (ID >= 1 && ID <= prefabs.Length) {
			if (prefabs [ID - 1] != null) {
				go = (GameObject)GameObject.Instantiate (prefabs [ID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			}
		} else {
			Debug.Log ("GetSpawnObjectInEdit ID无效 ：" + ID);
		}
		return go;
	}
	
	/// <summary>
	/// Mirrors GetSpawnObject, but always instantiates a fresh copy. It does not use the pool or
	/// lightmap data and leaves the "(Clone)" name.
	/// </summary>
	public GameObject GetSpawnObjectInEdit (SpawnType type, int spawnID) {
		GameObject go = null;
		switch (type) {
		case SpawnType.障碍物:
			if (spawnID <= prefabs.Length && prefabs [spawnID - 1] != null) {
				go = (GameObject)GameObject.Instantiate (prefabs [spawnID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			}
			break;
		case SpawnType.收集物:
			if (spawnID <= pickups.Length && pickups [spawnID - 1] != null) {
				go = (GameObject)GameObject.Instantiate (pickups [spawnID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			}
			break;
		case SpawnType.道具:
			if (spawnID <= props.Length && props [spawnID - 1] != null) {
				go = (GameObject)GameObject.Instantiate (props [spawnID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			}
			break;
		case SpawnType.怪物:
			if (spawnID <= monsterPrefabs.Length && monsterPrefabs [spawnID - 1] != null) {
				go = (GameObject)GameObject.Instantiate (monsterPrefabs [spawnID - 1], new Vector3 (0, 1000, 0), Quaternion.identity);
			}
			break;
		}
		return go;
	}
	
	/// <summary>
	/// Destruction runs as a coroutine and clears one key's list per frame.
	/// </summary>
	public void Clean() {
		StartCoroutine("DestoryObjectInPool");
	}
	//cleaning obj that pooled in objectDicPool, and scene
	//销毁对象池中的物体和场上的物体
	IEnumerator DestoryObjectInPool () {
		// Only the lists are emptied and the keys stay, so later putbacks reuse the existing
		// lists.
		foreach (string key in objectDicPool.Keys) {
			List<GameObject> list = objectDicPool [key];
			for (int i = 0; i < list.Count; i++) {
				Destroy (list [i]);
			}
			list.Clear();
			yield return 1;
		}
	}
	
	
	/// <summary>
	/// Sets each pickup's PickupSpawn.spawnID to index plus one, matching the pickups[spawnID - 1]
	/// lookups.
	/// </summary>
	[ContextMenu("更新ID")]
	public void UpdateObstacleID () {
		for (int i = 0; i < pickups.Length; i++) {
			PickupSpawn ps = pickups [i].GetComponent<PickupSpawn> ();
			if (ps != null)
				ps.spawnID = i + 1;
		}
	}
	
	
	/// <summary>
	/// Putbacks the spawn object.
	/// </summary>
	/// <param name="obj">散落分子GameObjcet对象.</param>
	public void PutbackSpawnObject(GameObject obj) {
		if(self == null) {
			Destroy(obj);
			return;
		}
		if (obj == null)
			return;

		obj.name = obj.name.Replace("(Clone)", "");

		//关闭在场景上的散落分子
		if(obj.activeSelf)
			obj.SetActive(false);

		obj.transform.parent = this.transform;
		//字典里是否存在这个散落分子的键KEY,obj.name?
		if (objectDicPool.TryGetValue (obj.name, out tmpList)) {
			if (tmpList.Contains (obj)){
			}else{
				tmpList.Add (obj);
			}
		} else {
			//如果原字典里不存在收集物 创建新的KEY，键名为obj.name 键值为new List<GameObject>
			tmpList = new List<GameObject> ();
			//将当前GameObject对象 添加到键名为 obj.name名下的集合中
			tmpList.Add (obj);
			//将GameObject对象存入字典池，这样可以节约性能开销，避免物体加载时的GC现象
			objectDicPool.Add(obj.name,tmpList);
		}
	}

	/// <summary>
	/// Static, so it is loaded once and shared by every SpawnManager.
	/// </summary>
	public static Dictionary<string, PrefabLightData> lightList = null;           //所有预设的Lightmap数据存储

	/// <summary>
	/// Builds the dictionary even when the file yields no data, so the load is not retried. A
	/// repeated prefabName makes Dictionary.Add throw.
	/// </summary>
	public void ImportLightData() {
		if (SpawnManager.lightList == null) {
			List<PrefabLightData> data = XMLReader<List<PrefabLightData>>.ImportXMLDataInPlayingMode("U3D Tools/AssetDataUtils/PrefabLightConfig");
			lightList = new Dictionary<string, PrefabLightData>();
			if (data != null) {
				for (int i = 0; i < data.Count; i++) {
					lightList.Add(data[i].prefabName, data[i]);
				} 
			}
		}
	}



	/// <summary>
	/// Linear search with an exact, case-sensitive name match.
	/// </summary>
	public GameObject GetBuildPrefab(string name) {
		for (int i = 0; i < builds.Length; i++) {
			if(builds[i] != null) {
				if(builds[i].name.Equals(name)) {
					return builds[i];
				}
			}
		}
		return null;
	}

    public GameObject GetEffectPrefab(string name) {
        for (int i = 0; i < effects.Length; i++) {
            if (effects[i] != null) {
                if (effects[i].name.Equals(name)) {
                    return effects[i];
                }
            }
        }
        return null;

    }

    /// <summary>
    /// id is 1-based. Values above effects.Length are logged and return null.
    /// </summary>
    public GameObject GetEffectPrefabByID(int id)
    {
        if (id > effects.Length)
        {
            HowinLog.Log("SpawnManager 特效组 缺少" + id + "号特效！！！");
            return null;
        }
        if (effects[id - 1] != null)
        {
            GameObject g = GameObject.Instantiate(effects[id - 1]) as GameObject;
            return g;
        }
        return null;

    }

	/// <summary>
	/// Instantiates outside the pool, keeps the plain name and applies lightmap data.
	/// </summary>
	public GameObject GetBuildObjectInEdit(string name) {
		GameObject prefab = GetBuildPrefab(name);
		if(prefab != null) {
			GameObject g = GameObject.Instantiate(prefab) as GameObject;
			g.name = name;
			AddLightData(g);
			return g;
		} else {
			HowinLog.Error("error: 未找到build(" + name +")!");
		}
		return null;
	}

	/// <summary>
	/// Matches renderers, inactive ones included, to the stored lightmapIndex and
	/// lightmapScaleOffset arrays by position. A count mismatch is caught at i = 0, so no renderer
	/// is changed. Prefabs without an entry are left untouched.
	/// </summary>
	private void AddLightData(GameObject obj) {
		if (lightList == null || obj == null)
			return;
		string n = obj.name.Replace("(Clone)", "");
		if (lightList.ContainsKey (n)) {
			Renderer[] renderers = obj.GetComponentsInChildren<Renderer> (true);
			
			for (int i = 0; i < renderers.Length; i++) {
				if (renderers.Length != lightList[n].lightmapIndex.Length) {
					HowinLog.Error(n + "灯光数据错误");
					return;
				}
				renderers [i].lightmapIndex = lightList [n].lightmapIndex [i];
				renderers [i].lightmapScaleOffset = lightList [n].lightmapScaleOffset [i];
			}
		}
	}

    public GameObject GetEffectPrefabInEdit(string name) {
        GameObject prefab = GetEffectPrefab(name);
        if (prefab != null) {
            GameObject g = GameObject.Instantiate(prefab) as GameObject;
            g.name = name;
            return g;
        }
        return null;
    }

	/// <summary>
	/// Tries each folder in order and returns the first hit. If none matches, it logs an error and
	/// returns null.
	/// </summary>
	public GameObject LoadAllPath(string[] path, string name) {
		GameObject gameObject = null;
		for (int i = 0; i < path.Length; i++) {
			gameObject = Resources.Load<GameObject> (path[i] + "/" + name);
			
			if (gameObject) {
				break;
			}
		}
		if (gameObject == null)
			Debug.LogError (name +" error");
		return gameObject;
	}

	
	// 从对象池 取得 玩家模型
	public GameObject GetPlayerModelFromPool (string name) {
		try {
			if (objectDicPool.TryGetValue (name, out tmpList)) {
				if (tmpList.Count > 0) {
					obj = tmpList [0];
					tmpList.RemoveAt (0);
					obj.transform.parent = null;
					
					return obj;
				}
			} else return null;
		} catch (Exception e) {
			Debug.Log (e.Message);
			return null;
		}
		return null;
	}
}
