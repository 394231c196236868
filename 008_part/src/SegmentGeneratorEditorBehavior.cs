using UnityEngine;

/// <summary>
/// 路段生成器: a road placed in the scene (the opening cutscene's start roads) made from the segment
/// data named segmentName (Resources/Segments), read on first use.
/// </summary>
public class SegmentGeneratorEditorBehavior : MonoBehaviour
{
    public string segmentName;

    private Segment _segmentGenerator;
    public Segment segmentGenerator
    {
        get
        {
            if (_segmentGenerator == null && !string.IsNullOrEmpty(segmentName))
            {
                TextAsset asset = Resources.Load("Segments/" + segmentName, typeof(TextAsset)) as TextAsset;
                if (asset != null)
                {
                    _segmentGenerator = (Segment)DataSerializer.Deserialize(asset.bytes, SegmentFactory.Instance);
                    _segmentGenerator.id = segmentName;
                }
            }
            return _segmentGenerator;
        }
        set { _segmentGenerator = value; }
    }
}
