/*
 * Holds a max and min health value, 1 and 0 by default, together with the arrayConfigId of an
 * obstacle segment.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PetObstacleOrderConfig
{
    public float maxHealthPercent = 1;
    public float minHealthPercent = 0;
    public int arrayConfigId = 1;
}
