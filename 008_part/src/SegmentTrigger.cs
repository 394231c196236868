using System;
using UnityEngine;

/// <summary>
/// 路段触发器: a trigger box along a segment (position and size local to it). type names its
/// component: "ChangeTrackNode" (args: roadID), "ChangeSceneAndMap" (args: sceneId, mapId) or
/// "LevelEndTrigger".
/// </summary>
[Serializable]
public class SegmentTrigger
{
    public string type;
    public Vector3 position;
    public Vector3 size = new Vector3(10f, 4f, 1f);
    public int[] args;
}
