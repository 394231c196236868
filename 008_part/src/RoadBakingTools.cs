using UnityEngine;

/// <summary>
/// 道路模型: builds a segment's road model under model: one object per track chunk
/// ("Chunk_road_index"), placed where the chunk lies in the segment; the meshes are art.
/// </summary>
public static class RoadBakingTools
{
    public static void CreateSegments(Segment segment, Transform model)
    {
        SegmentSequence seq = segment as SegmentSequence;
        if (seq == null || seq.chunks == null || model == null) return;
        for (int r = 0; r < seq.chunks.Length; r++)
        {
            for (int i = 0; i < seq.chunks[r].Length; i++)
            {
                TrackChunk chunk = seq.chunks[r][i];
                Transform t = new GameObject("Chunk_" + (r + 1) + "_" + (i + 1)).transform;
                t.parent = model;
                t.localPosition = chunk.position;
                t.localRotation = chunk.rotation;
                t.localScale = Vector3.one;
            }
        }
    }
}
