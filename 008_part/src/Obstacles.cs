/*
 * Shows one chosen obstacle layout and one chosen building set on a ground segment, and gives the
 * segment back to AssetManager when it is disabled. SetObstacleID stores 1-based choices as
 * 0-based indexes and starts a coroutine. That coroutine hides the other variants, waits a frame,
 * then activates the chosen ones and initialises their ObstacleGroup and BuildGroup.
 * OnDisableObstacle tears these down and ends in OnPutbackObstaclesObstacleOver, which hides the
 * obstacle and hands the segment to AssetManager. The isInDisable flag stops teardown from running
 * twice until the next setup finishes.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;
using System.Collections;
using System.Collections.Generic;

public class Obstacles : MonoBehaviour
{
    private bool isShowObstacles = true;
    public int ID;
    public GameObject[] obstacle;
    private ObstacleGroup obstacleGroup;
    private Ground ground;
    private Transform playerTrans;

    private bool isInDisable = false;

    public int buildId;
    public GameObject[] build;
    BuildLoadType buildLoadType;
    BuildGroup buildGroup;

    public void Awake()
    {
        ground = GetComponent<Ground>();
        if (playerTrans == null)
            playerTrans = PlayerControl.Instance.transform;

    }

    public void SetObstacleID(int obstacleId, int buildId, BuildLoadType buildLoadType)
    {
        // Subtracting 1 makes an id of 1 select index 0, while an id of 0 gives -1, which every
        // index check below treats as "show nothing".
        this.ID = obstacleId - 1;
        this.buildId = buildId - 1;
        this.buildLoadType = buildLoadType;
        // The coroutine is started by name, so renaming SetActive breaks this call without a
        // compile error.
        StartCoroutine("SetActive");
    }
    /// <summary>
    /// Hides every active variant except the chosen index before the yield; the chosen one is
    /// activated only on the next frame.
    /// </summary>
    private IEnumerator SetActive()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null)
            {
                if (obstacle[i].activeSelf)
                {
                    if (i != ID)
                    {
                        obstacle[i].SetActive(false);
                    }
                }
            }
        }
        for (int i = 0; i < build.Length; i++)
        {
            if (build[i] != null)
            {
                if (build[i].activeSelf)
                {
                    if (i != buildId)
                    {
                        build[i].SetActive(false);
                    }
                }
            }
        }
        // Yielding an integer makes Unity resume this coroutine on the following frame.
        yield return 1;
        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            obstacle[ID].SetActive(true);
            obstacleGroup = obstacle[ID].GetComponent<ObstacleGroup>();
            if (obstacleGroup != null)
            {
                // Obstacles are not shown once the level is complete, or when no player exists.
                if (PlayerControl.Instance != null && Master.GameState != GameState.LevelComplete)
                {
                    obstacleGroup.ShowObstacles();
                }
            }
        }
        
        if (buildId >= 0 && buildId < build.Length && build[buildId] != null)
        {
            build[buildId].SetActive(true);
            buildGroup = build[buildId].GetComponent<BuildGroup>();
            if (buildGroup != null)
            {
                buildGroup.Init(buildLoadType);
                // The building group is only shown here when its load type is static; for a static
                // group, baked road data keyed by this segment's name and build index is applied
                // before showing.
                if (buildGroup.IsBuildLoadStatic())
                {
                    if (RoadBakingReceiver.Instance != null)
                    {
                        buildGroup.SetRoadBakingData(RoadBakingReceiver.Instance.GetRoadBakingData(transform.name, buildId));
                    }
                    buildGroup.ShowBuild();
                }
            }
        }

        // Clearing the flag here re-arms OnDisableObstacle only after a full setup has run.
        isInDisable = false;
    }

    public void Update()
    {
        if (!isShowObstacles)
        {
            if (obstacleGroup != null)
            {
                // Squared distances are compared, so no square root is needed; a ShowDistance of
                // 50 means the player must be within 2500 squared units of the segment's start
                // point.
                if ((ground.StartPoint.position - playerTrans.position).sqrMagnitude < obstacleGroup.ShowDistance * obstacleGroup.ShowDistance)
                {
                    obstacleGroup.ShowObstacles();
                    isShowObstacles = true;
                }
            }
        }
    }

    public void StopObstacleCheckShow()
    {
        if (obstacleGroup != null)
        {
            obstacleGroup.StopCheckShow();
        }
    }

    public void OnDisableObstacle()
    {
        // Repeated calls before the next setup do nothing.
        if (!isInDisable)
        {
            isInDisable = true;
            //重置障碍物显示及收回
            if (buildGroup != null)
            {
                buildGroup.DestroyBuild();
                buildGroup = null;
            }
            
            if (obstacleGroup != null)
            {
                obstacleGroup.PutbackObstacles();
                obstacleGroup = null;
            }
            else
            {
                // With no obstacle group there is nothing to put back, so the completion step runs
                // at once and the segment is still returned.
                OnPutbackObstaclesObstacleOver();
            }

        }
    }

    /// <summary>
    /// 回收障碍物回调
    /// </summary>
    public void OnPutbackObstaclesObstacleOver()
    {
        if (obstacle != null && ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
        {
            obstacle[ID].SetActive(false);
        }

        //回收路段
        AssetManager.Instance.addObject(gameObject, true);
    }

    public string GetObstacleName()
    {
        if (ID >= 0 && ID < obstacle.Length && obstacle[ID] != null)
            return gameObject.name + obstacle[ID].name;
        else
            return gameObject.name; ;
    }

    #region Editor 

    [ContextMenu("HideObstacles")]
    public void HideObstacles()
    {
        for (int i = 0; i < obstacle.Length; i++)
        {
            if (obstacle[i] != null)
            {
                // Each layout serialises its obstacles before it is hidden.
                obstacle[i].GetComponent<ObstacleGroup>().SerializeObstacles();
                obstacle[i].SetActive(false);
            }
        }
    }

    [ContextMenu("RenameObstacle")]
    public void RenameObstacle()
    {
        string s = "";
        for (int i = 0; i < obstacle.Length; i++)
        {
            s = obstacle[i].name;
            DortanorLog.Log(s);
            // Names without a dash get a 1-based prefix from their array position, so "Rocks" at
            // index 2 becomes "3-Rocks".
            if (s.IndexOf("-") < 0)
            {
                obstacle[i].name = (i + 1) + "-" + s;
            }
        }
    }


    [ContextMenu("FindObstacles")]
    public void InitObstacleGroups()
    {
        Transform child = transform.FindChild("Obstacles");
        if (child == null)
        {
            Debug.LogError("请将所有障碍方案放于 “Obstacles”下！");
        }
        else
        {
            List<GameObject> childs = new List<GameObject>();
            for (int i = 0; i < child.childCount; i++)
            {
                childs.Add(child.GetChild(i).gameObject);
            }
            // Child names must begin with digits followed by a dash; the number before the first
            // dash sets the order.
            childs.Sort(delegate (GameObject left, GameObject right)
            {
                int l = int.Parse(left.name.Substring(0, left.name.IndexOf("-")));
                int r = int.Parse(right.name.Substring(0, right.name.IndexOf("-")));
                if (l > r)
                    return 1;
                else if (l == r)
                    return 0;
                else
                    return -1;
            });

            for (int i = 0; i < childs.Count; i++)
            {
                int l = int.Parse(childs[i].name.Substring(0, childs[i].name.IndexOf("-")));
                int ne = i + 1;
                // Renumbers after sorting so prefixes run 1, 2, 3 without gaps, for example "1-a"
                // and "3-b" become "1-a" and "2-b".
                if (l != ne)
                {
                    string suffix = childs[i].name.Substring(childs[i].name.IndexOf("-") + 1);
                    childs[i].name = ne + "-" + suffix;
                }
            }

            // The array order now matches the 1-based ids passed to SetObstacleID.
            obstacle = childs.ToArray();
        }
    }

    #endregion
}
