/*
 * Holds Inspector settings for the map cannon: the lock-on marker prefab with its duration, delay,
 * scale and position offsets, plus the laser prefab with its start and target transforms.
 */
using UnityEngine;

[System.Serializable]
public class BiaoJiConfig
{
    #region 大炮配置
    [HowinInspectorLabel("地图炮锁定目标标记")]
    public GameObject biaojiPrefab;
    [HowinInspectorLabel("锁定标记持续时间")]
    public float biaojiDuration=2f;
    [HowinInspectorLabel("锁定标记出现延迟")]
    public float biaojiDelay;
    [HowinInspectorLabel("锁定标记缩放值")]
    public float biaojiScale=1f;
    [HowinInspectorLabel("锁定标记位置修正")]
    public Vector3[] PosFix;


    [HowinInspectorLabel("地图炮激光预制体")]
    public GameObject laserPrefab;
    [HowinInspectorLabel("地图炮起始位置")]
    public Transform HitStartPos;
    [HowinInspectorLabel("地图炮目标位置")]
    public Transform[] HitTargetTrans;
    #endregion
}
