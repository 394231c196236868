/*
 * A scene singleton, set in Awake, that holds the skill and obstacle prefab arrays and the
 * fixed-segment configs and looks them up by id. bossID starts at 1 and goes up by one on each
 * OnBossDead.
 */
using UnityEngine;
using DG.Tweening;

public class PetBossObstacleManager : MonoBehaviour {

	public static PetBossObstacleManager Instance;

	
	public GameObject[] skillPrefab;
	public GameObject[] Obstacle;
	public PetObstacleArryConfig[] arrayConfig;//固定段配置

	private int targetRoadId = 0;
	private float lastRunDis = 0;
	private int lastMapId = 0;

	public int bossID = 1;

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{

	}
	
	/// <summary>
	/// Returns the first config whose arrayConfigId matches, or null when none does.
	/// </summary>
	public PetObstacleArryConfig GetArrayConfig(int configId)
	{
		foreach(PetObstacleArryConfig arry in arrayConfig)
		{
			if(arry.arrayConfigId == configId)
			{
				return arry;
			}
		}
		return null;
	}
	
	/// <summary>
	/// The id is 1-based, and ids past the end give the last entry. For example, with 3 prefabs, id
	/// 5 returns index 2. The id must be at least 1.
	/// </summary>
	public GameObject GetSkillPrefab(int id)
	{
		if (id <= skillPrefab.Length)
			return  skillPrefab[id -1];
		else
		   return skillPrefab[skillPrefab.Length - 1];
	}
	
	public GameObject GetObstacle(int index)
	{
		if (index <= Obstacle.Length)
			return  Obstacle[index -1];
		else
		   return Obstacle[Obstacle.Length - 1];
	}
	
	public void PausePlayer(int recoverTime)
	{
		Master.canPause = true;
		SkillManager.Instance.canUseSkill = true;
	}
	
	void InitBossId()
	{
		bossID = 1;
	}
	
	public void OnBossDead()
	{
		bossID++;
	}
}

[System.Serializable]
public class RoadBossInfo
{
	public int petId;
	public float createDis; //boss出现距离
}
