/*
 * A component with no fields or behaviour of its own.
 */
using Chronos;
using UnityEngine;

public class RoadCreater : MonoBehaviour
{
}
