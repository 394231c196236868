/// <summary>
/// 路面材质工厂: track type 0 is a straight road (its control points as they are), 1 a curved road
/// and 2 a pipe, cut into 4 points per span; any other type counts as straight.
/// </summary>
public class TrackMaterialFactory
{
    private static TrackMaterialFactory instance;
    public static TrackMaterialFactory Instance
    {
        get
        {
            if (instance == null) instance = new TrackMaterialFactory();
            return instance;
        }
    }

    TrackMaterial straight = new TrackMaterial(1);
    TrackMaterial curved = new TrackMaterial(4);

    public TrackMaterial GetMaterial(int trackType)
    {
        return trackType == 1 || trackType == 2 ? curved : straight;
    }
}
