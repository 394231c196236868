using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 路段构建: makes a road segment object from its segment data: the road model (RoadBakingTools),
/// and on the root a Ground whose roads are the segment's chunk sequences, cut into waypoints by
/// their track material (Lines/LineN/PointK nodes facing along the road, the waypoints' half widths),
/// its chunk list and each chunk's waypoint range; a Spline along the road; and the segment's
/// trigger boxes.
/// </summary>
public static class RoadModelConfig
{
    public static void CreateChunkFromSegmentGenerators(Segment segment, Transform root, Transform model)
    {
        RoadBakingTools.CreateSegments(segment, model);
        SegmentSequence seq = segment as SegmentSequence;
        if (seq == null || seq.chunks == null) return;

        Ground ground = root.gameObject.AddComponent<Ground>();
        Transform lines = Child("Lines", root);
        ground.trackNodes = new GroundTrackNode[seq.chunks.Length];
        ground.trackChunks = new TrackChunkInfo[seq.chunks.Length][];
        ground.splineSegmentInfo = new Dictionary<int, int[][]>();
        for (int r = 0; r < seq.chunks.Length; r++)
        {
            TrackChunk[] chunks = seq.chunks[r];
            List<TrackWaypoint> wps = new List<TrackWaypoint>();
            int[][] ranges = new int[chunks.Length][];
            ground.trackChunks[r] = new TrackChunkInfo[chunks.Length];
            for (int i = 0; i < chunks.Length; i++)
            {
                TrackChunk chunk = chunks[i];
                chunk.Init(TrackMaterialFactory.Instance.GetMaterial(chunk.trackType).WAYPOINT_INTERPOLATION_RESOLUTION, seq.isForceVerticalY);
                int first = wps.Count;
                foreach (TrackWaypoint wp in chunk.interpolatedWaypoints)
                {
                    wp.ModelPosition = chunk.rotation * wp.position + chunk.position;
                    // A chunk starts where the one before it ends: the shared point is kept once.
                    if (wps.Count > 0 && (wps[wps.Count - 1].ModelPosition - wp.ModelPosition).sqrMagnitude < 0.0001f)
                    {
                        first = wps.Count - 1;
                        continue;
                    }
                    wps.Add(wp);
                }
                ranges[i] = new int[] { first, wps.Count };
                ground.trackChunks[r][i] = new TrackChunkInfo();
                ground.trackChunks[r][i].id = i + 1;
                ground.trackChunks[r][i].isPipeRun = chunk.isPipeRun;
            }

            Transform line = Child("Line" + (r + 1), lines);
            Transform[] nodes = new Transform[wps.Count];
            for (int k = 0; k < nodes.Length; k++)
            {
                nodes[k] = Child("Point" + (k + 1), line);
                nodes[k].localPosition = wps[k].ModelPosition;
                Vector3 dir = k + 1 < nodes.Length ? wps[k + 1].ModelPosition - wps[k].ModelPosition
                    : (k > 0 ? wps[k].ModelPosition - wps[k - 1].ModelPosition : Vector3.forward);
                if (seq.isForceVerticalY) dir.y = 0f;
                if (dir.sqrMagnitude > 0f) nodes[k].localRotation = Quaternion.LookRotation(dir, Vector3.up);
            }
            ground.trackNodes[r] = new GroundTrackNode();
            ground.trackNodes[r].nodes = nodes;
            ground.trackNodes[r].waypoints = wps.ToArray();
            ground.splineSegmentInfo[r + 1] = ranges;
        }

        ground.keepRoadIDs = seq.keepRoadIDs;
        ground.keepRoadID = seq.keepRoadIDs != null && seq.keepRoadIDs.Length > 0;
        ground.endPathID = seq.endPathID;
        ground.SetTrackNode(ground.defaultRoadID);

        if (seq.triggers != null)
        {
            for (int i = 0; i < seq.triggers.Length; i++)
            {
                CreateTrigger(seq.triggers[i], root);
            }
        }
        root.gameObject.AddComponent<Spline>();
        CreateObstacleGroups(segment.id, root);
    }

    /// <summary>
    /// 障碍方案: the segment's obstacle groups are the texts Resources/ObstacleGroups/segment_N
    /// (ObstacleGroupData, N from 1); each becomes a hidden child "N-segment" of the root with the
    /// text on its DataSerializableProxyBehavior and the ObstacleGroup built from it, listed on the
    /// root's Obstacles in that order (the map's obstacleID picks one, 1-based).
    /// </summary>
    static void CreateObstacleGroups(string segmentName, Transform root)
    {
        List<GameObject> groups = new List<GameObject>();
        TextAsset text;
        while ((text = Resources.Load("ObstacleGroups/" + segmentName + "_" + (groups.Count + 1), typeof(TextAsset)) as TextAsset) != null)
        {
            GameObject obj = new GameObject((groups.Count + 1) + "-" + segmentName);
            obj.SetActive(false);
            obj.transform.parent = root;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localRotation = Quaternion.identity;
            obj.transform.localScale = Vector3.one;
            DataSerializableProxyBehavior proxy = obj.AddComponent<DataSerializableProxyBehavior>();
            proxy.data = text.text;
            ObstacleGroup group = obj.AddComponent<ObstacleGroup>();
            group.CreateObstacleGroup((ObstacleGroupData)proxy.GetDataSerializable(), true);
            groups.Add(obj);
        }
        if (groups.Count == 0) return;
        Obstacles obstacles = root.gameObject.AddComponent<Obstacles>();
        obstacles.obstacle = groups.ToArray();
        obstacles.build = new GameObject[0];
    }

    static void CreateTrigger(SegmentTrigger info, Transform root)
    {
        Transform t = Child(info.type, root);
        t.localPosition = info.position;
        BoxCollider box = t.gameObject.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = info.size;
        switch (info.type)
        {
            case "ChangeTrackNode":
                t.gameObject.AddComponent<ChangeTrackNode>().roadID = info.args[0];
                break;
            case "ChangeSceneAndMap":
                ChangeSceneAndMap change = t.gameObject.AddComponent<ChangeSceneAndMap>();
                change.sceneId = info.args[0];
                change.mapId = info.args[1];
                break;
            case "LevelEndTrigger":
                t.gameObject.AddComponent<LevelEndTrigger>();
                break;
            case "BossSpawn":
                BossSpawn boss = t.gameObject.AddComponent<BossSpawn>();
                boss.ID = info.args[0];
                boss.bornAfterMonsterKilledNum = info.args[1];
                break;
            case "Ground":
                // 路面碰撞: the road's surface on the Ground layer, for the track rays of the
                // monsters that run on the road (the road model's collider is art); args[0] its path
                t.gameObject.layer = LayerMask.NameToLayer("Ground");
                t.gameObject.AddComponent<BuildPathSelect>().pathId = info.args[0];
                break;
        }
    }

    static Transform Child(string name, Transform parent)
    {
        Transform t = new GameObject(name).transform;
        t.parent = parent;
        t.localPosition = Vector3.zero;
        t.localRotation = Quaternion.identity;
        t.localScale = Vector3.one;
        return t;
    }
}
