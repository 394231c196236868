/*
 * Declares a no-result callback that receives one Unity Vector3 target position.
 */
using UnityEngine;

public delegate void SetFixTargetPos(Vector3 pos);
