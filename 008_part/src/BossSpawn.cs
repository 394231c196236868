/*
 * Spawns the boss with this ID at this object's position and rotation once the global monster kill
 * count reaches the threshold. A zero threshold starts at enable; otherwise Update polls each
 * frame. The isCreated flag keeps it to one spawn, which comes one second later.
 */
using UnityEngine;
using System.Collections;

public class BossSpawn : MonoBehaviour
{
    public int ID;
    public float bornAfterMonsterKilledNum = 0; 
    private float monsterKilled = 0;
	private bool isCreated = false;

    void OnEnable()
    {
        if (bornAfterMonsterKilledNum == 0)
        {
            isCreated = true;
            StartCoroutine("CreateBoss");
        }
    }

    void Update() {
		// A threshold of 0 never reaches this check, because OnEnable has already set isCreated.
		if (!isCreated &&  MonsterManager.Instance.monsterKilledNum >= bornAfterMonsterKilledNum) {
			isCreated = true;
			StartCoroutine("CreateBoss");
		}
	}

    private IEnumerator CreateBoss()
    {
        yield return new WaitForSeconds(1);
        GameObject boss = BossManager.instance.CreateBoss(ID);
        if (boss != null) { 
            boss.transform.position = transform.position;
            boss.transform.rotation = transform.rotation;
			boss.SendMessage("Init", SendMessageOptions.DontRequireReceiver);
        }
    }
}
