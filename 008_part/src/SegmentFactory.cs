/// <summary>
/// 路段工厂: the blank objects of the road data for DataSerializer.
/// </summary>
public class SegmentFactory : IDataSerializableFactory
{
    private static SegmentFactory instance;
    public static SegmentFactory Instance
    {
        get
        {
            // One shared factory, created on first access.
            if (instance == null) instance = new SegmentFactory();
            return instance;
        }
    }

    public object Create(string typeName)
    {
        // Maps each type name DataSerializer passes to an empty instance; any other name gives
        // null. A stored SegmentSequence comes back as that subtype, which RoadModelConfig's cast
        // needs.
        switch (typeName)
        {
            case "Segment": return new Segment();
            case "SegmentSequence": return new SegmentSequence();
            case "TrackChunk": return new TrackChunk();
            case "TrackWaypoint": return new TrackWaypoint();
            case "SegmentTrigger": return new SegmentTrigger();
            default: return null;
        }
    }
}
