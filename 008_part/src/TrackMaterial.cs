/// <summary>
/// 路面材质: how finely a chunk of this track type is cut into waypoints (points per span).
/// </summary>
public class TrackMaterial
{
    public int WAYPOINT_INTERPOLATION_RESOLUTION = 1;

    public TrackMaterial(int resolution)
    {
        WAYPOINT_INTERPOLATION_RESOLUTION = resolution;
    }
}
