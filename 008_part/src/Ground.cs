/*
 * Represents one piece of track built from one or more roads and locates a position on the road
 * that is currently selected. The roads are held in trackNodes and chosen by a 1-based road ID.
 * SetTrackNode copies the chosen road's nodes and waypoints into trackNode and waypoints and marks
 * its sharp turns. MoveDirection and GetWaypointIndex then search those segments, and SetTrackInfo
 * fills a TrackInfo. Reset walks forward along the nextGround chain. SetOldFlag arms a
 * once-per-second check that hides or destroys the piece after the player has moved away from it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Ground : MonoBehaviour {

    /// <summary>
    /// Fallback speed for Speed, used when speeds is null or too short for the current global speed
    /// index.
    /// </summary>
    public float moveSpeed;
    public float[] speeds;

    [HideInInspector]
    public bool isSpline = false;
    public bool isOld = false;
    public bool isInScene = false;
    public GameObject[] needResetObjects;

    /// <summary>
    /// Nodes of the currently selected road. SetTrackNode replaces this array, and StartPoint and
    /// EndPoint are its first and last entries.
    /// </summary>
    public Transform[] trackNode;
    
    /// <summary>
    /// All roads of this piece. Road IDs start at 1, so road n is trackNodes[n - 1].
    /// </summary>
    public GroundTrackNode[] trackNodes;
			    /// <summary>
			    /// Reset clears isUsed on every chunk, so this array and each of its rows must be
			    /// filled before Reset runs.
			    /// </summary>
			    public TrackChunkInfo[][] trackChunks;
			    
    /// <summary>
    /// Read by Reset at index defaultRoadID - 1 when keepRoadID is set. A value above 0 becomes
    /// nextGround's road; 0 or less passes the same ID on.
    /// </summary>
    public int[] keepRoadIDs;

    public Ground preGround;
    public Ground nextGround;

    TrackWaypoint[] waypoints;
    /// <summary>
    /// Entry i is true when node i + 1 is a sharp turn between nodes i and i + 2. The last two
    /// entries always stay false.
    /// </summary>
    bool[] roadBreakPoint;

    /// <summary>
    /// Index where MoveDirection starts its search. It is the last node when reversed and 0
    /// otherwise, and SetTrackInfo moves it forward when the character changes ground.
    /// </summary>
    int startNodeId = 0;

    public int roadID = 1;
    public int defaultRoadID = 1;
    public int preRoadID = 1;
    public int sceneID = 1;
    /// <summary>
    /// Set to -1 in Awake. Road IDs must be above 0, so the first SetTrackNode call never takes the
    /// early return.
    /// </summary>
    public int curRoadID;

    public static int serchNum;

    /// <summary>
    /// Number of steps DrawSpline samples. The loop draws SplineStep + 1 points.
    /// </summary>
    public int SplineStep = 50;

    private void Awake() {
        curRoadID = -1;
    }

    /// <summary>
    /// Maps a road ID to pairs of waypoint indexes. GetSplineNodesInfo reads element 0 as the start
    /// and element 1 as the end.
    /// </summary>
    public Dictionary<int, int[][]> splineSegmentInfo;

    Obstacles obstacles;

    /// <summary>
    /// 起点
    /// </summary>
    public Transform start;

    /// <summary>
    /// 起点
    /// </summary>
    public Transform StartPoint {
        // Returns null when trackNode is null. The setter writes straight into slot 0, which the
        // SetTrackNode fallback relies on after it allocates a two-slot array.
        get {
            if (trackNode == null)
                return null;
            else
                return trackNode[0];
        }
        set {
            trackNode[0] = value;
        }
    }
    /// <summary>
    /// 终点
    /// </summary>
    public Transform EndPoint {
        get {
            return trackNode[trackNode.Length - 1];
        }
        set {
            trackNode[trackNode.Length - 1] = value;
        }
    }

    /// <summary>
    /// 是否记录路径
    /// </summary>
    public bool keepRoadID;///< 保持当前路径ID

    /// <summary>
    /// 加载方式
    /// </summary>
    public BuildLoadType buildLoadType;

    /// <summary>
    /// 道路宽度
    /// </summary>
    public static float RoadWidth = 5f;

    /// <summary>
    /// 默认路网变化
    /// </summary>
    public bool isDefaultChanged = false;

    /// <summary>
    /// 起点为起始位置
    /// </summary>
    public bool isStartPos = false;

    public float Speed {
        // Picks the speed for GroundManager's current speedID, falling back to moveSpeed when that
        // index is out of range.
        get {
            if (speeds != null &&
                GroundManager.Instance.speedID < speeds.Length)
                return speeds[GroundManager.Instance.speedID];

            return moveSpeed;
        }
    }

    /// <summary>
    /// 地图宽度
    /// </summary>
    public float roadWidth;

    public int SceneID = 1;

    public int SceneMapId;

    public string key;

    /// <summary>
    /// 轨道总长度
    /// </summary>
    public float[] trackDistance;

    /// <summary>
    /// Returns the first pair for the current roadID whose range holds waypointIndex. The upper
    /// bound excludes the last index, so {3, 8} matches 3 through 6 but not 7. Returns null when
    /// nothing matches.
    /// </summary>
    public int[] GetSplineNodesInfo(int waypointIndex) {
        if (splineSegmentInfo != null && splineSegmentInfo.ContainsKey(roadID)) {
            var splineSegments = splineSegmentInfo[roadID];
            for (int k = 0; k < splineSegments.Length; k++) {
                if (waypointIndex >= splineSegments[k][0] && waypointIndex < splineSegments[k][1] - 1) {
                    return splineSegments[k];
                }
            }
        }
        return null;
    }

    public int obstacleID;
    public int buildID;

    /// <summary>
    /// 重置
    /// </summary>
    /// <param name="defaultRoadID"></param>
    public void Reset(int defaultRoadID) {
        isInScene = true;

        //修正后面地图的roadID
        if (keepRoadID) {
            // Resets the next piece before this one, so the call recurses down the whole chain.
            // For example, with defaultRoadID 2 and keepRoadIDs[1] = 3 the next piece gets road 3,
            // and with keepRoadIDs[1] = 0 it gets road 2.
            if (nextGround != null) {
                int nextroadID = keepRoadIDs[defaultRoadID - 1];
                int newRoadID = nextroadID > 0 ? nextroadID : defaultRoadID;
                nextGround.Reset(newRoadID);
            }
        }

        roadID = defaultRoadID;
        SetTrackNode(roadID);
        // Must follow SetTrackNode, because the start index depends on the length of the newly
        // selected road.
        startNodeId = GroundManager.Instance.isReverse ? trackNode.Length - 1 : 0;

        //路章chunk复位
        for (int i = 0; i < trackChunks.Length; i++) {
            for (int j = 0; j < trackChunks[i].Length; j++) {
                trackChunks[i][j].isUsed = false;
            }
        }
    }
    /// <summary>
    /// 复位道路还原到默认跑道，包括地图颜色也重置
    /// </summary>
    public void ResetRoad() {
        // Unlike Reset, this ignores nextGround and always uses the stored defaultRoadID. It then
        // sends "Reset" to every non-null object in needResetObjects.
        isInScene = true;
        roadID = defaultRoadID;
        SetTrackNode(defaultRoadID);
        startNodeId = GroundManager.Instance.isReverse ? trackNode.Length - 1 : 0;
        if (needResetObjects != null && needResetObjects.Length > 0) {
            for (int i = 0; i < needResetObjects.Length; i++) {
                if (needResetObjects[i] != null)
                    needResetObjects[i].SendMessage("Reset");
            }
        }
    }

    public void OnReverse() {
        startNodeId = GroundManager.Instance.isReverse ? trackNode.Length - 1 : 0;
    }
    /// <summary>
    /// 设置默认轨道和路径点
    /// </summary>
    public void SetDefaultTrackNode(int pathId) {
        // Accepts IDs from 1 to trackNodes.Length and ignores any other ID without logging. It
        // also updates curRoadID, so a later SetTrackNode for the same ID returns at once.
        if (trackNodes != null &&
            trackNodes.Length >= pathId &&
            pathId > 0) {
            if (defaultRoadID == pathId)
                return;
            curRoadID = pathId;
            defaultRoadID = pathId;
            trackNode = trackNodes[pathId - 1].nodes;
            waypoints = trackNodes[pathId - 1].waypoints;
            roadBreakPoint = new bool[trackNode.Length];
            // Stops two nodes before the end because each test needs node i + 2. With fewer than
            // three nodes, no node is marked.
            for (int i = 0; i < roadBreakPoint.Length - 2; i++) {
                roadBreakPoint[i] = IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position);
            }
        }

    }
    /// <summary>
    /// 设置轨道和路径点
    /// </summary>
    public void SetTrackNode(int roadID) {
        // Returns early when the road is already current. With isDefaultChanged set, the chosen
        // road also becomes the default.
        if (trackNodes != null &&
            trackNodes.Length >= roadID &&
            roadID > 0) {
            if (curRoadID == roadID)
                return;
            curRoadID = roadID;
            if (isDefaultChanged) {
                defaultRoadID = roadID;
            }
            trackNode = trackNodes[roadID - 1].nodes;
            waypoints = trackNodes[roadID - 1].waypoints;
            roadBreakPoint = new bool[trackNode.Length];
            for (int i = 0; i < roadBreakPoint.Length - 2; i++) {
                roadBreakPoint[i] = IsBreakPoint(trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position);
            }
        }
        else {

            // For an invalid ID, the fallback builds a two-node road from the children Point_A and
            // Point_B. In this case waypoints, roadBreakPoint and curRoadID keep their previous
            // values.
            trackNode = new Transform[2];
            if (StartPoint == null) StartPoint = this.transform.FindChild("Point_A");
            if (EndPoint == null) EndPoint = this.transform.FindChild("Point_B");
            HowinLog.Log("路径点配置错误或路径ID无效！ RoadID:" + roadID);
        }
    }

    /// <summary>
    /// Returns false when two of the points coincide. Otherwise it returns true only when neither
    /// step rises by 1 or more in y and the turn exceeds 85 degrees. For example, A(0,0,0),
    /// B(0,0,10), C(10,0,10) turns 90 degrees and returns true, while C(10,0,20) turns 45 degrees
    /// and returns false.
    /// </summary>
    bool IsBreakPoint(Vector3 A, Vector3 B, Vector3 C) {
        if (A == B || B == C)
            return false;

        //方向相反 或者 角度变化大于85度
        if (B.y - A.y < 1f && C.y - B.y < 1f && Vector3.Angle(B - A, C - B) > 85f)
            return true;

        return false;

    }

    /// <summary>
    /// 碰撞器
    /// </summary>
    [HideInInspector]
    public Collider boxCollider;

    Mesh mesh;
    Vector3[] vertices;

    /// <summary>
    /// Only acts while isOld is false. Any such call stops the obstacle display and starts
    /// CheckOutScene once per second, whatever the argument.
    /// </summary>
    public void SetOldFlag(bool isOld) {
        if (!this.isOld) {
            this.isOld = isOld;
            if (obstacles != null) obstacles.StopObstacleCheckShow();
            InvokeRepeating("CheckOutScene", 1f, 1f);
        }
    }
    void CheckOutScene() {
        // Compares a squared distance against AddNextMapDistance, so that value is in squared
        // units. It measures from the end point when running forward and from the start point when
        // reversed.
        if ((GroundManager.Instance.isReverse && Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - StartPoint.position) > GroundManager.AddNextMapDistance) ||
            (!GroundManager.Instance.isReverse && Vector3.SqrMagnitude(PlayerControl.Instance.trans.position - EndPoint.position) > GroundManager.AddNextMapDistance)) {
            CancelInvoke("CheckOutScene");
            // With dontDestroy set, the check still stops but the piece stays active.
            if (!dontDestroy)
                HideGround();
        }
    }

    /// <summary>
    /// Unlinks the next piece, then destroys the first ground outright. Any other piece is marked
    /// out of scene and passed to Obstacles or AssetManager. Clearing isOld lets SetOldFlag arm the
    /// check again if the piece is reused.
    /// </summary>
    void HideGround() {
        if (nextGround != null) {
            nextGround.preGround = null;
            nextGround = null;
        }


        if (gameObject == GroundManager.Instance.FirstGround.gameObject) {
            Destroy(gameObject);
        }
        else {
            isInScene = false;
            if (this.GetComponent<Obstacles>() != null)
                this.GetComponent<Obstacles>().OnDisableObstacle();
            else
                AssetManager.Instance.addObject(gameObject, true);
        }
        isOld = false;
    }

    public int endPathID;

    /// <summary>
    /// 射线投射
    /// </summary>
    public bool MoveDirection(Vector3 pos, ref TrackInfo trackInfo, CharacterControl characterCtrl) {
        // Returns true and fills trackInfo for the first segment, counted from startNodeId, whose
        // area contains pos. Segments behind startNodeId are never tested.
        if (waypoints == null || waypoints.Length == 0) return false;

        int i;
        if (GroundManager.Instance.isReverse) {
            for (i = startNodeId; i > 0; i--) {
                // In reverse, the end segments use a two-node quad of width RoadWidth. Inner
                // indexes test the three nodes i, i - 1 and i - 2.
                if ((i == 1 && GroundUtil.IsPointInQuad(pos, trackNode[1], trackNode[0], RoadWidth)) ||
                   (i == trackNode.Length - 1 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i - 1], RoadWidth))) {
                    SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                    return true;
                }
                else if (i > 1) {
                    if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i - 1].position, trackNode[i - 2].position, RoadWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }
                }
            }
        }
        else {
            for (i = startNodeId; i < trackNode.Length - 1; i++) {
                // Going forward, a failed two-node test at index 0 falls through to the inner
                // tests below.
                if ((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], RoadWidth)) ||
                    (i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], RoadWidth))) {
                    SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                    return true;
                }
                else if (i < trackNode.Length - 2) {

                    //断点处理
                    if (roadBreakPoint[i] && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], waypoints[i].halfWidth, waypoints[i + 1].halfWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }
                    if (i > 0 && roadBreakPoint[i - 1] && GroundUtil.IsPointInQuad(pos, trackNode[i + 1].position, trackNode[i], waypoints[i + 1].halfWidth, waypoints[i].halfWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }

                    if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, waypoints[i].halfWidth, waypoints[i + 1].halfWidth)) {
                        SetTrackInfo(i, pos, ref trackInfo, characterCtrl);
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取角色路径点
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public int GetWaypointIndex(Vector3 pos) {
        // Works like the forward branch of MoveDirection, but always starts at 0, ignores reverse
        // and uses waypoint half widths at the ends too. Returns -1 when no segment holds pos.
        if (waypoints == null || waypoints.Length == 0) return -1;
        for (int i = 0; i < trackNode.Length - 1; i++) {
            if ((i == 0 && GroundUtil.IsPointInQuad(pos, trackNode[0], trackNode[1], waypoints[0].halfWidth, waypoints[1].halfWidth)) ||
                (i == trackNode.Length - 2 && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], waypoints[i].halfWidth, waypoints[i + 1].halfWidth))) {
                return i;
            }
            else if (i < trackNode.Length - 2) {
                //断点处理
                if (roadBreakPoint[i] && GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1], waypoints[i].halfWidth, waypoints[i + 1].halfWidth)) {
                    return i;
                }

                if (i > 0 && roadBreakPoint[i - 1] && GroundUtil.IsPointInQuad(pos, trackNode[i + 1].position, trackNode[i], waypoints[i + 1].halfWidth, waypoints[i].halfWidth)) {
                    return i;
                }

                if (GroundUtil.IsPointInQuad(pos, trackNode[i].position, trackNode[i + 1].position, trackNode[i + 2].position, waypoints[i].halfWidth, waypoints[i + 1].halfWidth)) {
                    return i;
                }
            }
        }
        return -1;
    }


    /// <summary>
    /// 轨迹信息
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos"></param>
    /// <param name="trackInfo"></param>
    /// <param name="characterCtrl"></param>
    void SetTrackInfo(int id, Vector3 pos, ref TrackInfo trackInfo, CharacterControl characterCtrl) {


        // Running back uses the segment from id to id - 1, which reads trackNode[id - 1], so id
        // must be at least 1. At the last segment, nextDirect repeats direct.
        if (characterCtrl.character.isRunBack) {
            trackInfo.direct = trackNode[id - 1].position - trackNode[id].position;
            trackInfo.start = trackNode[id].position;
            trackInfo.end = trackNode[id - 1].position;
            if (id == 1) {
                trackInfo.nextDirect = trackInfo.direct;
            }
            else
                trackInfo.nextDirect = trackNode[id - 2].position - trackNode[id - 1].position;
        }
        else {
            trackInfo.direct = trackNode[id + 1].position - trackNode[id].position;
            trackInfo.start = trackNode[id].position;
            trackInfo.end = trackNode[id + 1].position;
            // Going forward at the last segment, nextDirect repeats direct because there is no
            // segment after it.
            if (id + 2 >= trackNode.Length) {
                trackInfo.nextDirect = trackInfo.direct;
            }
            else
                trackInfo.nextDirect = trackNode[id + 2].position - trackNode[id + 1].position;
        }

        trackInfo.id = id;
        distance = Vector3.Distance(trackInfo.start, trackInfo.end);
        // Projects pos onto the segment and divides by its length. The result is not clamped. For
        // example, start (0,0,0), end (0,0,10) and pos (2,0,4) give 4 / 10, so percent is 0.4.
        deltaDis = Vector3.Dot(trackInfo.direct.normalized, pos - trackInfo.start);
        trackInfo.percent = deltaDis / distance;

        // startNodeId moves only when the character changes ground, so later searches skip the
        // earlier segments.
        if (characterCtrl.changeCurGround) {
            if (startNodeId == id)
                return;
            startNodeId = id;
        }

    }
    /// <summary>
    /// Scratch values for SetTrackInfo, kept as fields.
    /// </summary>
    float distance;
    float deltaDis;
    /// <summary>
    /// 轨迹信息二次修改
    /// </summary>
    /// <param name="pos"></param>
    public void ResetTrackID(Vector3 pos, TrackInfo trackInfo) {

        // Takes the horizontal perpendicular distance from the segment line. The sign is negative
        // when Cross(offset, direct).y is positive, and the distance is divided by half of
        // PlayerControl's road width.
        Vector3 vec3Pos = pos - trackInfo.start;
        Vector3 vec3Dir = new Vector3(trackInfo.direct.x, 0, trackInfo.direct.z);
        vec3Pos.y = 0;
        float dot = (Vector3.Cross(vec3Pos, trackInfo.direct).y > 0 ? -1 : 1);
        float dis = vec3Pos.magnitude * Mathf.Sin(Vector3.Angle(vec3Pos, vec3Dir) * Mathf.PI / 180f) * dot;

        // The cast truncates toward zero before the clamp. For example, with roadWidth 6: dis 4
        // gives 1, dis -2 gives 0, and dis -7 gives -2, which clamps to -1.
        int trackPosition = (int)(dis / (PlayerControl.Instance.roadWidth * 0.5f));
        PlayerControl.Instance.character.trackId = Mathf.Clamp(trackPosition, -1, 1);
        HowinLog.Log("ResetTrackID:" + PlayerControl.Instance.character.trackId);
    }


    #region 画图测试相关
    void OnDrawGizmos() {
        // Draws every road only while GroundManager's ShowTrackNodes is on, and numbers the roads
        // from 1.
        if (trackNodes != null && GroundManager.Instance.ShowTrackNodes) {
            for (int i = 0; i < trackNodes.Length; i++) {
                DrawTrackNode(trackNodes[i].nodes, i + 1);
            }
        }
    }

    ISRSpline spline;
    /// <summary>
    /// Samples a Catmull-Rom spline at SplineStep + 1 evenly spaced distances. It draws the center
    /// line plus a cross line running RoadWidth to each side of each sample.
    /// </summary>
    void DrawSpline(Transform[] points) {
        spline = SRSplineFactory.Instance.GetInstance(SRSplineType.SRCatmullRomSpline);
        spline.UpdatePoints(points);


        Vector3 cPoint; //曲线上的点
        Quaternion curved; // 法向量
        float totalLength = spline.TotalLength(); // 曲线总长

        Vector3 pre;
        pre = points[0].localPosition; // 曲线的起点
        for (int i = 0; i <= SplineStep; i++) {
            // 计算出 曲线上的点 和 法向量
            spline.GetPointAtDistance(totalLength * i / SplineStep, out cPoint, out curved);
            Debug.DrawLine(transform.TransformPoint(pre), transform.TransformPoint(cPoint), Color.red);
            Debug.DrawLine(transform.TransformPoint(cPoint - curved * Vector3.right * RoadWidth), transform.TransformPoint(cPoint + curved * Vector3.right * RoadWidth), Color.red);
            pre = cPoint;
        }
    }

    Transform[] tempnodes;
    Color tempcolor;
    Transform tempstart, tempend;
    /// <summary>
    /// Logs and skips any road with fewer than two nodes. The red channel is trackId divided by the
    /// road count, and start and end nodes get magenta and cyan quads.
    /// </summary>
    void DrawTrackNode(Transform[] trackNode, int trackId) {
        tempnodes = trackNode;
        if (tempnodes.Length < 2) {
            HowinLog.Log(gameObject.name + "路径" + trackId + " 路径点未设置！");
            return;
        }

        tempcolor = new Color((float)trackId / trackNodes.Length, 0.5f, 0.5f, 1);


        if (tempnodes[0] != null) {
            GroundUtil.DrawQuad(tempnodes[0].position, tempnodes[0].rotation, 10, Color.magenta);
        }
        if (tempnodes[tempnodes.Length - 1] != null) {
            GroundUtil.DrawQuad(tempnodes[tempnodes.Length - 1].position, tempnodes[tempnodes.Length - 1].rotation, 10, Color.cyan);
        }
        for (int i = 0; i < tempnodes.Length - 1; i++) {
            tempstart = trackNode[i];
            tempend = trackNode[i + 1];
            if (tempstart != null && tempend != null) {
                Debug.DrawLine(tempstart.position, tempend.position, tempcolor);
                // A yellow line four units long shows each start node's up vector.
                Vector3 up = tempstart.up;
                Debug.DrawLine(tempstart.position, tempstart.position + up * 4, Color.yellow);
                GroundUtil.DrawQuad(tempstart, tempend, 5, Color.magenta);
            }
        }
    }

    #endregion

    #region 编辑代码
    [ContextMenu("InitRoadLine")]
    public void InitRoadLine() {
        Transform Lines = this.transform.FindChild("Lines");
        if (Lines == null) {
            HowinLog.Log("请将路线点发于 ”Lines“ 下！！");
            return;
        }
        List<Transform[]> list = new List<Transform[]>();
        for (int i = 1; i <= Lines.childCount; i++) {
            Transform Line = Lines.FindChild("Line" + i);
            if (Line != null) {
                Transform[] temp = new Transform[Line.childCount];
                for (int j = 1; j <= Line.childCount; j++) {
                    temp[j - 1] = Line.FindChild("Point" + j);
                }
                list.Add(temp);
            }
        }

        trackNodes = new GroundTrackNode[list.Count];
        for (int i = 0; i < trackNodes.Length; i++) {
            trackNodes[i] = new GroundTrackNode();
            trackNodes[i].nodes = new Transform[list[i].Length];
            list[i].CopyTo(trackNodes[i].nodes, 0);
        }

        list = null;
        if (trackNodes.Length > 0) {
            //trackNodes 替代 trackNode，兼容模式
            trackNode = trackNodes[0].nodes;
        }
    }

    [ContextMenu("翻转引导点")]
    public void ReverseTrackNode() {
        trackNode = trackNodes[roadID - 1].nodes;
        if (trackNode != null && trackNode.Length > 0) {
            int len = trackNode.Length / 2;
            for (int i = 0; i < len; i++) {
                Transform temp = trackNode[i];
                trackNode[i] = trackNode[trackNode.Length - i - 1];
                trackNode[trackNode.Length - i - 1] = temp;
            }
            for (int i = 0; i < trackNode.Length; i++) {
                trackNode[i].rotation = Quaternion.AngleAxis(180, trackNode[i].up) * trackNode[i].rotation;
            }

        }
    }
    [ContextMenu("旋转引导点")]
    public void RotTrackNode() {
        trackNode = trackNodes[roadID - 1].nodes;
        if (trackNode != null && trackNode.Length > 0) {
            for (int i = 0; i < trackNode.Length; i++) {
                trackNode[i].rotation = Quaternion.AngleAxis(180, trackNode[i].up) * trackNode[i].rotation;
            }
        }
    }


    #endregion


    /// <summary>
    /// Filled by InitLocalWayPointsPoses, which must run before GetLocalWayPointsPoses reads row i.
    /// </summary>
    Vector3[][] localwayPointsPoses;
    public Vector3[] GetLocalWayPointsPoses(int i = 0) {
        return localwayPointsPoses[i];
    }
    /// <summary>
    /// 获取关卡内相对位置
    /// </summary>
    public void InitLocalWayPointsPoses() {
        localwayPointsPoses = new Vector3[trackNodes.Length][];
        for (int j = 0; j < trackNodes.Length; j++) {
            localwayPointsPoses[j] = new Vector3[trackNodes[j].nodes.Length];
            for (int i = 0; i < localwayPointsPoses[j].Length; i++) {
                // Stores each node's position in this transform's local space as of this call.
                localwayPointsPoses[j][i] = transform.InverseTransformPoint(trackNodes[j].nodes[i].position);
            }
        }
    }

    float[] wayPointDistances;
    /// <summary>
    /// 获取路段长度，仅以第一条路为参考
    /// </summary>
    public float[] GetWayPointDistances() {
        // Computed once from road 1 and then cached. Entry i is the distance from node i - 1 to
        // node i, not a running total. For example, nodes at z 0, 10 and 25 give [0, 10, 15].
        if (wayPointDistances == null && trackNodes[0].nodes != null) {
            wayPointDistances = new float[trackNodes[0].nodes.Length];
            for (int i = 1; i < wayPointDistances.Length; i++) {
                wayPointDistances[i] = Vector3.Distance(trackNodes[0].nodes[i - 1].position, trackNodes[0].nodes[i].position);
            }
            wayPointDistances[0] = 0f;
        }
        return wayPointDistances;
    }

    public Transform DefaultStartPoint {
        get {
            // With no roads configured, falls back to the child Point_A. Otherwise returns the
            // first node of the default road.
            if (trackNodes == null || trackNodes.Length == 0) {

                return this.transform.FindChild("Point_A");
            }
            else
                return trackNodes[defaultRoadID - 1].nodes[0];
        }
    }

    public Transform DefaultEndPoint {
        get {
            if (trackNodes == null || trackNodes.Length == 0) {

                return this.transform.FindChild("Point_B");
            }
            else if (endPathID > 0) {
                // endPathID is 1-based like every road ID. Only values above 0 take this branch.
                return trackNodes[endPathID - 1].nodes[trackNodes[endPathID - 1].nodes.Length - 1];
            }
            else
                return trackNodes[defaultRoadID - 1].nodes[trackNodes[defaultRoadID - 1].nodes.Length - 1];
        }
    }

    /// <summary>
    /// Stops CheckOutScene from hiding or destroying this piece.
    /// </summary>
    public bool dontDestroy;///该地图不能被删除， 如果设置此标记，为防止误用，需要自行管理内存

    /// <summary>
    /// Same rule as OnReverse: the search starts at the last node when reversed and at the first
    /// otherwise.
    /// </summary>
    public void ResetStartNodeId() {
        if (GroundManager.Instance.isReverse) {
            startNodeId = trackNode.Length - 1;
        }
        else {
            startNodeId = 0;
        }

    }
}
/// <summary>
/// Filled by SetTrackInfo. id is the segment's start index, and percent is the projected progress
/// along it.
/// </summary>
public class TrackInfo {
    public Vector3 start, end, direct, nextDirect;//nextDirect用于更换路线时取向下一条路的direct
    public float percent;
    public int id;
}
[Serializable]
public class GroundTrackNode {
    public Transform[] nodes;
    public TrackWaypoint[] waypoints;
}

/// <summary>
/// Reset sets isUsed back to false on every chunk.
/// </summary>
public class TrackChunkInfo {
    public bool isPipeRun;
    public int id;
    public bool isUsed;
}

/// <summary>
/// 起点路信息
/// </summary>
[Serializable]
public class StartRoadConfig {
    public int levelID;
    public int startRoadId;
}
