using System;

/// <summary>
/// 路段数据: what a road segment is made from (Resources/Segments/Road_scene_map, in DataSerializer's
/// format, made by SegmentFactory); id is the asset's name, set when loaded.
/// </summary>
[Serializable]
public class Segment
{
    [NonSerialized]
    public string id;
}
