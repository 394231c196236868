/*
 * Holds a static instance that allows only one boss at a time; CreateBoss returns null while one
 * is active. EndBossRoad clears the boss, resets the ground and records kill counters when a level
 * manager exists.
 */
using UnityEngine;

public class BossManager : MonoBehaviour {

	public static BossManager instance;

	GameObject activeBoss;
	float endBossTime;
	float BossCD = 10f;
	void Awake(){
		instance = this;
	}

	public void Init(){
	}

	public GameObject CreateBoss(int id){
		if(activeBoss == null){
			activeBoss = SpawnManager.Instance.GetBossObject(id);
			activeBoss.SetActive(true);
			return activeBoss;
		}

		return null;
	}

	public void EndBossRoad(){
		activeBoss = null;
		GroundManager.Instance.groundType = GroundType.Normal;
		endBossTime = Time.time;

		if (LevelModelManager.Instance != null)
		{
			GameDataManager.addVal(G_DataType.怪获得交通券, 1);
			GameDataManager.addVal(G_DataType.killedBossNum, 1);
		}
	}
}
