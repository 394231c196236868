using System;

/// <summary>
/// 路段序列: a segment made of track chunks laid one after another. chunks[r] is road r + 1 (road
/// IDs are 1-based as on Ground), keepRoadIDs as on Ground (the road the next ground takes for each
/// road of this one, 0 for the same), triggers the trigger boxes placed along the segment.
/// </summary>
[Serializable]
public class SegmentSequence : Segment
{
    public TrackChunk[][] chunks;
    public bool isForceVerticalY = true;
    public int[] keepRoadIDs;
    public int endPathID;
    public SegmentTrigger[] triggers;
}
