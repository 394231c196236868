using UnityEngine;

/// <summary>
/// 分叉路选择: at a fork (an obstacle trigger's 分叉路选择 step), the road the player takes is chosen
/// by his lane when he reaches the current road's end: the left lane takes the left road, the right
/// lane the right one (where they may be taken), otherwise he stays on the current road (or takes
/// the one open when it may not be kept). The chosen road is the current ground's road that starts
/// nearest the chosen start point.
/// </summary>
public class RoadChooser : MonoBehaviour
{
    public Transform curRoadEndTrans;
    public Transform LeftRoadStartTrans;
    public Transform RightRoadStartTrans;
    public bool useCurRoad = true;
    public bool useLeftRoad;
    public bool useRightRoad;

    bool isUpdating;

    public void DeSerialize(ObstacleTriggerInfo info)
    {
        curRoadEndTrans = Point(info.RC_EndName, info.RC_EndLocalPos, Vector3.zero);
        LeftRoadStartTrans = Point(info.RC_LeftName, info.RC_LeftLocalPos, info.RC_LeftLocalRot);
        RightRoadStartTrans = Point(info.RC_RightName, info.RC_RightLocalPos, info.RC_RightLocalRot);
        useCurRoad = info.useCurRoad;
        useLeftRoad = info.useLeftRoad;
        useRightRoad = info.useRightRoad;
    }

    Transform Point(string name, Vector3 localPos, Vector3 localEuler)
    {
        Transform t = string.IsNullOrEmpty(name) ? null : transform.Find(name);
        if (t == null)
        {
            t = new GameObject(string.IsNullOrEmpty(name) ? "RoadPoint" : name).transform;
            t.parent = transform;
        }
        t.localPosition = localPos;
        t.localEulerAngles = localEuler;
        return t;
    }

    public void StartUpdate()
    {
        isUpdating = true;
    }

    void Update()
    {
        if (!isUpdating || PlayerControl.Instance == null || curRoadEndTrans == null) return;
        Transform player = PlayerControl.Instance.trans;
        // Not yet at the current road's end.
        if (Vector3.Dot(curRoadEndTrans.position - player.position, player.forward) > 0f) return;
        isUpdating = false;

        int lane = PlayerControl.Instance.character.trackId;
        Transform start = null;
        if (lane < 0 && useLeftRoad) start = LeftRoadStartTrans;
        else if (lane > 0 && useRightRoad) start = RightRoadStartTrans;
        else if (!useCurRoad) start = useLeftRoad ? LeftRoadStartTrans : RightRoadStartTrans;
        if (start == null) return;

        Ground ground = GroundManager.Instance.curGround;
        int roadID = NearestRoad(ground, start.position);
        if (roadID > 0)
        {
            ground.SetTrackNode(roadID);
            ground.ResetStartNodeId();
            GroundManager.Instance.ResetNextMapByChangeTrack();
        }
    }

    int NearestRoad(Ground ground, Vector3 pos)
    {
        if (ground == null || ground.trackNodes == null) return 0;
        int best = 0;
        float bestDis = float.MaxValue;
        for (int r = 0; r < ground.trackNodes.Length; r++)
        {
            Transform[] nodes = ground.trackNodes[r].nodes;
            for (int i = 0; i < nodes.Length; i++)
            {
                float d = (nodes[i].position - pos).sqrMagnitude;
                if (d < bestDis)
                {
                    bestDis = d;
                    best = r + 1;
                }
            }
        }
        return best;
    }
}
