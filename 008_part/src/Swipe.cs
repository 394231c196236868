/*
 * Holds a swipe's start and end positions and times, and whether it is active.
 */
using Chronos;
using UnityEngine;


/// <summary>
/// 滑动基础
/// </summary>
public class Swipe {
    public Vector3 end;
    public float endTime;
    public Vector3 start;
    public float startTime;
    public bool active;
}
