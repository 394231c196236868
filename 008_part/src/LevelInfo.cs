/*
 * Holds a prefab reference and an NPC show distance for a level.
 */
using UnityEngine;

public class LevelInfo : MonoBehaviour
{
    public GameObject prefab;
    public float npcShowDistance=200;
}
