/*
 * Holds one row per level: the experience needed to pass it, the steps per property upgrade, and
 * five property values, each with a price string.
 */
using UnityEngine;

[System.Serializable]
public class LevelPropertyConfig
{
    public int level;
    public int experence;
    public int upgradeCount;
    public float attackValue;
    public string attackPrice;
    public float critRate;
    public string critRatePrice;
    public float critDemage;
    public string critDemagePrice;
    public float propDuration;
    public string propDurationPrice;
    public float coinAddition;
    public string coinAdditionPrice;
}
