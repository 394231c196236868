/*
 * Serializable configs for a fixed obstacle segment: an id, an idle time, a first delay and a list
 * of entries. Each entry pairs a BossAttackType with comma-separated prefab indexes.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PetObstacleArryConfig
{
    public int arrayConfigId;
	public float idleTime; //生成下个敌人前停滞的时间
	public PetObstacleConfig[] obstacleConfigs;
    public float firstDelyTime = 0;
}

[System.Serializable]
public class PetObstacleConfig
{
	public int configID;
	public BossAttackType attackType;
	public string prefabIndex;
	/// <summary>
	/// For example, "1,3" gives {1,3}. int.Parse throws on any empty or non-numeric piece, and that
	/// includes an empty prefabIndex.
	/// </summary>
	public int[] GetObstacleIds()
	{
		string[] strs = prefabIndex.Split(',');
		int[] array = new int[strs.Length];
		for (int i = 0; i < strs.Length; i ++)
		{
			array[i] = int.Parse(strs[i]);	
		}
		return array;
	}
}
