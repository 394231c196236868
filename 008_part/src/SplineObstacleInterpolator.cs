using UnityEngine;

/// <summary>
/// 曲线插值组件: marks an object that a spline move runs on (the camera during a trigger's camera
/// show); the trigger adds it for the show and removes it after.
/// </summary>
public class SplineObstacleInterpolator : MonoBehaviour
{
}
