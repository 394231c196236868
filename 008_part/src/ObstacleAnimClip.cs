/*
 * Serializable clip entry: clip name, playback speed and wrap mode.
 */
#region ObstacleAnimClip
using UnityEngine;

[System.Serializable]
public class ObstacleAnimClip
{
    public string clip;
    public float speed = 1f;
    public WrapMode wrapMode = WrapMode.ClampForever;
}
#endregion
