using UnityEngine;

/// <summary>
/// 建筑选路: put on a road-side collider whose object is not under a "trackN" object, to say which
/// track (pathId, from 1) it belongs to; GetPathId reads it before falling back to the names.
/// </summary>
public class BuildPathSelect : MonoBehaviour
{
    public int pathId = 1;
}
