/*
 * Lays out a row of pickup instances along a spline in edit mode, and shares the spline's control
 * points with the PickupSpawnGroup on the same object. The control points exist in one of two
 * forms: as child Transforms while shown, or as an array of local positions while hidden.
 * HideSplineController saves the positions into both components and destroys the point objects.
 * ShowSpineController recreates empty "point_i" children from the saved positions, and
 * CreateSpawnCreater reloads the positions and the count from the group. CreateSpawn picks the
 * prefab from SpawnManager.pickups by spawnID and spaces goldNum instances evenly in spline time;
 * OnDrawGizmos previews that spacing with coin icons.
 */
using UnityEngine;

[ExecuteInEditMode, RequireComponent(typeof(PickupSpawnGroup))]
public class SpawnCreater : MonoBehaviour
{
    [HideInInspector]
    public int goldNum = 10;
    [HideInInspector]
    public GameObject goldPrefab;
    private SpawnSplineController splineController = new SpawnSplineController();
    private SpawnSplineInterpolator splineInterpolator = new SpawnSplineInterpolator();
    public Transform[] splinePoints;
    [HideInInspector]
    public GameObject[] golds;
    [HideInInspector]
    public bool isHideSpline = false;
    [HideInInspector]
    public bool isCreatedGold = false;
    public Vector3[] splinePointsPos;
    /// <summary>
    /// The unhalved count, so halving is always computed from the base value and not from an
    /// already halved goldNum.
    /// </summary>
    private int normalGoldCount = 0;
    private void Awake()
    {
        if (splineController == null)
        {
            splineController = new SpawnSplineController();
        }
        if (splineInterpolator == null)
        {
            splineInterpolator = new SpawnSplineInterpolator();
        }
        isHideSpline = false;
        isCreatedGold = false;
        normalGoldCount = goldNum;
    }

    public void SetupSplineController(Transform[] trans)
    {
        splineController.SetupSplineController(trans);
        // Kept so hiding and clearing can read the positions and destroy the point objects.
        splinePoints = trans;
    }

    //吧spawnGroup上的点只存下制表，从spawn上删除点的transform
    public void HideSplineController()
    {
        if (splinePoints != null)
        {
            // Local positions, so the saved layout moves with this object.
            splinePointsPos = new Vector3[splinePoints.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                splinePointsPos[i] = splinePoints[i].localPosition;
            }

            PickupSpawnGroup pickGroup = GetComponent<PickupSpawnGroup>();
            // A fresh array is filled element by element, so the group does not share this
            // component's array.
            pickGroup.splinePointsPos = new Vector3[splinePointsPos.Length];
            for (int j = 0; j < pickGroup.splinePointsPos.Length; j++)
            {
                pickGroup.splinePointsPos[j] = splinePointsPos[j];
            }
            // Runs only after the positions are copied, since it destroys the point objects they
            // were read from.
            ClearSplineController();
        }
        isHideSpline = true;
        splineController.drawGizmos = false;
    }

    public void CreateSpawnCreater()
    {
        PickupSpawnGroup pickGroup = GetComponent<PickupSpawnGroup>();
        splinePointsPos = new Vector3[pickGroup.splinePointsPos.Length];
        for (int i = 0; i < splinePointsPos.Length; i++)
        {
            splinePointsPos[i] = pickGroup.splinePointsPos[i];
        }

        // One instance per entry in the group's position array.
        goldNum = pickGroup.position.Length;
        normalGoldCount = goldNum;
    }

    //显示或创建空的制表
    public void ShowSpineController()
    {
        if (splinePointsPos != null)
        {
            splinePoints = new Transform[splinePointsPos.Length];
            for (int i = 0; i < splinePoints.Length; i++)
            {
                // A new set of empty children is created on every call from the saved local
                // positions.
                GameObject emptyObj = new GameObject();
                emptyObj.name = "point_" + i;
                emptyObj.transform.parent = transform;
                emptyObj.transform.localPosition = splinePointsPos[i];
                emptyObj.transform.localRotation = Quaternion.identity;
                splinePoints[i] = emptyObj.transform;
            }
            // Hands the new transforms to the controller so spline queries follow them.
            SetupSplineController(splinePoints);
        }
        isHideSpline = false;
        splineController.drawGizmos = true;
    }

    public void ClearSplineController()
    {
        splineController.Clear();       //delete all controll point
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }
    }

    public Transform[] GetSplinePoints()
    {
        return splinePoints;
    }

    public bool CreateSpawn()
    {
        int spwanPickID = GetComponent<PickupSpawnGroup>().spawnID;
        // spawnID is 1-based: ID 1 maps to pickups[0]. An ID of 0, a negative ID, one above the
        // array length, or a null entry leaves goldPrefab null, and the method returns false.
        if (SpawnManager.Instance != null && SpawnManager.Instance.pickups != null && spwanPickID <= SpawnManager.Instance.pickups.Length && 
            spwanPickID > 0 && SpawnManager.Instance.pickups[spwanPickID - 1] != null)
        {
            goldPrefab = SpawnManager.Instance.pickups[spwanPickID - 1];
        }
        else
        {
            goldPrefab = null;
        }
        if (goldPrefab != null)
        {
            if (QualityManager.isLow)
                goldNum = Mathf.FloorToInt(normalGoldCount * 0.5f);
            if (goldNum > 0)
            {
                HowinLog.Log("goldNum:" + goldNum);
                golds = new GameObject[goldNum];
                Vector3 goldPos;
                Quaternion goldRot;
                if (goldNum == 1)
                {
                    // A single instance sits at this object's origin, which also avoids dividing
                    // by zero in the spacing formula below.
                    goldPos = transform.position;
                    goldRot = transform.rotation;
                    golds[0] = Instantiate(goldPrefab, goldPos, goldRot) as GameObject;
                    golds[0].transform.parent = transform;
                }
                else
                {
                    for (int i = 0; i < goldNum; i++)
                    {
                        // interp runs from 0 to 1 inclusive: with 5 instances, i = 0..4 gives 0,
                        // 0.25, 0.5, 0.75 and 1, so the first and last instances sit at the spline
                        // ends.
                        float interp = (float)i * 1f / (float)(goldNum - 1);
                        goldPos = transform.position;
                        goldRot = transform.rotation;
                        // The spline is used only with more than two control points; otherwise
                        // every instance is placed at this object's position and rotation.
                        if (splineController.mTransforms != null && splineController.mTransforms.Length > 2)
                        {
                            goldPos = splineController.getPointAtTime(interp * splineController.Duration);
                            goldRot = splineController.GetQuaternionAtTime(interp * splineController.Duration);
                        }

                        golds[i] = Instantiate(goldPrefab, goldPos, goldRot) as GameObject;
                        golds[i].transform.parent = transform;
                    }
                }
                isCreatedGold = true;
                return true;
            }
            else return false;
        }
        else
        {
            return false;
        }
    }

    public Transform[] GetGolds()
    {
        int count = transform.childCount;
        Transform[] golds = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            // Looks up children named "Gold1", "Gold2" and so on; the array has childCount
            // entries, with null where no child has that name.
            golds[i] = transform.FindChild("Gold" + (i + 1));
        }
        return golds;
    }

    public void ClearSpawns()
    {
        if (golds != null)
        {
            for (int i = 0; i < golds.Length; i++)
            {
                // Skips entries whose objects are already gone.
                if (golds[i] != null)
                    DestroyImmediate(golds[i].gameObject);
            }
            golds = null;
        }
        ClearSplineController();
        // Then removes every remaining child, whatever it is, so the object is left empty.
        while (transform.childCount > 0)
        {
            DestroyImmediate(transform.GetChild(0).gameObject);
        }
        isCreatedGold = false;
    }

    public void Clear()
    {
        if (splinePoints != null)
        {
            for (int i = 0; i < splinePoints.Length; i++)
                DestroyImmediate(splinePoints[i].gameObject);
            splinePoints = null;
        }
        if (splinePointsPos != null)
            splinePointsPos = null;
        // ClearSpawns also calls ClearSplineController, so the controller is cleared here as well.
        ClearSpawns();
        ClearSplineController();
    }

    private void OnDrawGizmos()
    {
        // No preview while hidden, since the point objects were destroyed when the spline was
        // hidden.
        if (isHideSpline)
            return;
        if (splinePoints != null && splinePoints.Length > 0)
        {
            if (splinePoints.Length > 1)
            {
                // The spline is rebuilt on every gizmo pass, so dragging a point in the scene view
                // updates the curve and the icons at once.
                splineController.SetupSplineController(splinePoints);       //splineController init
                splineController.Setup(true,splineInterpolator);
            }
            if (goldNum == 1)
            {
                Vector3 goldPos;
                goldPos = transform.position;
                Gizmos.DrawIcon(goldPos, "coin.png", true);
            }
            else
            {
                for (int i = 0; i < goldNum; i++)
                {
                    // Uses the same spacing as CreateSpawn, but here the spline is sampled once
                    // there are two or more points.
                    float interp = (float)i * 1f / (float)(goldNum - 1);
                    Vector3 goldPos = transform.position;
                    if (splinePoints.Length > 1)
                    {
                        goldPos = splineController.getPointAtTime(interp * splineController.Duration);
                    }
                    Gizmos.DrawIcon(goldPos, "coin.png", true);
                }
            }
            splineController.OnDrawGizmos();
        }
    }
}
