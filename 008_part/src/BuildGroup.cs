using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 建筑组: a segment's building set. A static set is shown from its baked data (RoadBakingData):
/// each building taken from SpawnManager's pool by name and stood where the data puts it; putting the
/// set away hands them back to the pool.
/// </summary>
public class BuildGroup : MonoBehaviour
{
    BuildLoadType buildLoadType;
    RoadBakingData bakingData;
    List<GameObject> builds = new List<GameObject>();

    public void Init(BuildLoadType buildLoadType)
    {
        this.buildLoadType = buildLoadType;
    }

    public bool IsBuildLoadStatic()
    {
        return buildLoadType == BuildLoadType.Static;
    }

    public void SetRoadBakingData(RoadBakingData data)
    {
        bakingData = data;
    }

    public void ShowBuild()
    {
        if (bakingData == null || bakingData.buildNames == null) return;
        for (int i = 0; i < bakingData.buildNames.Length; i++)
        {
            GameObject prefab = SpawnManager.Instance.GetBuildPrefab(bakingData.buildNames[i]);
            if (prefab == null) continue;
            GameObject obj = SpawnManager.Instance.GetSpawnObjectByPrefab(prefab, true);
            if (obj == null) continue;
            obj.transform.parent = transform;
            obj.transform.localPosition = bakingData.positions[i];
            obj.transform.localRotation = bakingData.rotations[i];
            obj.SetActive(true);
            builds.Add(obj);
        }
    }

    public void DestroyBuild()
    {
        for (int i = 0; i < builds.Count; i++)
        {
            SpawnManager.Instance.PutbackSpawnObject(builds[i]);
        }
        builds.Clear();
        bakingData = null;
    }
}
