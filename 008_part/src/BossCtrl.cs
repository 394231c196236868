/*
 * Runs a boss that, once the player comes within ActiveDistance, stays a set distance ahead on the
 * road. While it does so it throws bombs and coins across three lanes. After Phase1Duration it
 * plays its transform clip, then turns on the deck and robot and hands itself to RobotBossCtrl.
 * Update only acts while the game is running. Calling Die leads to removal after three seconds,
 * returns spawned coins to the pool and tells BossManager the boss road is over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BossCtrl : MonoBehaviour {
	[HideInInspector]
	public string[] Action = new string[]{"3_3_3","4_3_3"};
	
	public GameObject bomb;
	
	public float ActiveDistance = 60f;
	public float Phase1Disance = 60f;
	public float Phase2Disance = 30f;
	public float adjustSpeed = 15f;
	
	public float Phase1MaxCD = 2f;
	public float Phase1MinCD = 0.8f;
	[HideInInspector]
	public float RecoverSpeed = 0.05f;
	
	public float Phase1Duration = 20f;
	[HideInInspector]
	public float TransformDuration = 3f;
	
	public int Phase2health = 30;
	public float Phase2MaxCD = 2f;
	public float Phase2MinCD = 0.8f;
	public float Phase2RecoverSpeed = 0.05f;
	public float Phase2Duration = 20f;
	
	public int Phase3Health = 6;
	public Animation anim;
	public GameObject deck;
	public GameObject robot;
	
	float upTime;
	float skillCD = 2f;
	float skillTime;
	float waitTime = 0f;
	enum BossState{
		InActive,
		Active,
		Transform,
		Phase2,
		Exit,
		Die,
		None,
	}
	BossState state;
	Transform playerTrans;
	Transform Self;
	float roadWidth;
	/// <summary>
	/// Lane pattern flipped after every throw, alternating between {0,1,0} and {1,0,1}; ThrowBomb
	/// reads it after seven seconds to pick which lanes get bombs.
	/// </summary>
	int[] roadObs = new int[3]{0,1,0};
	bool roadObsFlag = true;
	bool waitForAttack;
	
	float speed;
	List<GameObject> coinList;
	void OnEnable(){
		state = BossState.InActive;
		coinList = new List<GameObject>();
		skillCD = Phase1MaxCD;
		// Caches the player transform and lane width, so PlayerControl.Instance must exist before
		// the boss is enabled.
		playerTrans = PlayerControl.Instance.trans;
		roadWidth = PlayerControl.Instance.roadWidth;
		Self = transform;
		anim.Play("move");
	}

	void Active(){
		state = BossState.Active;
	}

	void Update () {
		if(Master.GameState == GameState.Running){
			speed = PlayerControl.Instance.GetCurrentSpeed();
			switch(state){
			case BossState.InActive:
				CheckActive();
				break;
			case BossState.Active:
				upTime += Time.deltaTime;
				skillTime+=Time.deltaTime;
				if(skillTime >= skillCD){
					ThrowBomb();
					skillTime = 0;
					// Each throw shortens the cooldown, clamped to the phase range; with the
					// defaults 2 s drops by 0.05 per throw and reaches 0.8 s after 24 throws.
					skillCD -= RecoverSpeed;
					skillCD = Mathf.Clamp(skillCD,Phase1MinCD,Phase1MaxCD);
				}
				if(upTime > Phase1Duration){
					// Reading the clip length makes the Transform state last exactly as long as
					// the animation.
					TransformDuration = anim["transform"].length;
					anim.Play("transform");
					state = BossState.Transform;
				}
				// Matches the player's speed plus a correction proportional to the distance error;
				// at 50 units ahead with target 60, deltaTime 0.02 and adjustSpeed 15, speed rises
				// by 3.
				speed += (Phase1Disance - AxesDistance(playerTrans,Self))*Time.deltaTime*adjustSpeed;
				Move(speed);
				break;
			case BossState.Transform:
				upTime += Time.deltaTime;
				// upTime keeps counting from phase one, so the threshold adds the transform time
				// to Phase1Duration.
				if(upTime > Phase1Duration + TransformDuration){
					deck.SetActive(true);
					robot.SetActive(true);
					robot.GetComponent<RobotBossCtrl>().Init(this);
					state = BossState.Phase2;
					anim.Play("move");
				}
				speed += (Phase2Disance - AxesDistance(playerTrans,Self))*Time.deltaTime*adjustSpeed;
				Move(speed);
				break;
			case BossState.Phase2:
				speed += (Phase2Disance - AxesDistance(playerTrans,Self))*Time.deltaTime*adjustSpeed;
				Move(speed);
				break;
			case BossState.Die:
				// Switching to Exit first makes this cleanup run for only one frame.
				state = BossState.Exit;
				DestroyBoss();
				PlayerControl.Instance.EnableInput = true;

				BossManager.instance.EndBossRoad();
				break;
			case BossState.Exit:
				break;
			}
		}
	}
	
	float AxesDistance(Transform player,Transform self){
		// Signed distance along the player's forward axis, positive when the boss is ahead.
		return Vector3.Dot(self.position - player.position ,player.forward.normalized);
	}

	public void Die(){
		state = BossState.Die;
	}

	void Move(float speed){
		Self.Translate(Self.forward*Time.deltaTime*speed,Space.World);
	}
	
	void changeRoadObs(){
		roadObsFlag = !roadObsFlag;
		for(int i = 0;i < roadObs.Length;i++){
			roadObs[i] = roadObs[i] == 1 ? 0 : 1;
		}
	}
	
	void createBomb(int id){
		GameObject g = Instantiate(bomb);
		g.transform.position = transform.position + id*roadWidth*transform.right.normalized + Vector3.up*0.5f;
	}
	
	void ThrowBomb(){
		// For the first seven seconds the bomb goes in the lane mirrored from the player's track
		// and coins fill the other two lanes. After that roadObs decides: {1,0,1} gives a centre
		// bomb with coins or a bomb on the sides, and {0,1,0} gives a centre coin between two
		// bombs.
		if(upTime > 7f){
			int count = 0;
			for(int i = 0;i<roadObs.Length;i++){
				if(roadObs[i] == 1)
					count ++;
			}
			
			if(count > 1){
				createBomb(0);
				int ran = Random.Range(0,2);
				if(ran == 0){
					CreateCoin(-1);
					CreateCoin(1);
				}else{
					int rr = Random.Range(0,2);
					if(rr == 0){
						CreateCoin(-1);
						createBomb(1);
					}else{
						createBomb(-1);
						CreateCoin(1);
					}
				}
			}else if(count == 1){
				CreateCoin(0);
				createBomb(-1);
				createBomb(1);
			}
		}else{
			GameObject g = Instantiate(bomb);
			int temp = - PlayerControl.Instance.character.trackId;
			g.transform.position = transform.position + temp * roadWidth* transform.right.normalized;
			
			int rand = Random.Range(-1,2);

			while(rand == temp){
				rand = Random.Range(-1,2);
			}
			
			CreateCoin(rand);
			
			// Starting at 1, the loop below draws again until the lane differs from both the bomb
			// lane and the first coin.
			int ran = 1;
			
			while(ran == temp || ran == rand){
				ran = Random.Range(-1,2);
			}
			CreateCoin(ran);
		}
		changeRoadObs();
	}
	
	void CheckActive(){
		if(Vector3.Distance(playerTrans.position,transform.position) < ActiveDistance){
			state = BossState.Active;
		}
	}

	void CreateCoin(int posId){
		GameObject temp = null;
		// One throw in five spawns an item with id 2 to 4 (integer Range excludes the top);
		// otherwise id 1.
		if(Random.Range(0,5) == 0){
			int rand = Random.Range(2,5);
			temp = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物,rand);
			temp.transform.position = transform.position + posId*roadWidth* transform.right.normalized + new Vector3(0,0.5f,0);
			temp.transform.rotation = Quaternion.Euler(90f,0,0);
		}else{
			temp = SpawnManager.Instance.GetSpawnObject(SpawnType.收集物,1);
			temp.transform.position = transform.position + posId*roadWidth* transform.right.normalized + new Vector3(0,0.5f,0);
			temp.transform.rotation = Quaternion.Euler(90f,0,0);
		}
		temp.SetActive(true);
		temp.GetComponent<PickupSpawn>().Init();
		// Kept so PushBackBoss can return every spawned item to the pool.
		coinList.Add(temp);
	}

	void DestroyBoss(){
		StartCoroutine("PushBackBoss");
	}

	IEnumerator PushBackBoss(){
		yield return new WaitForSeconds(3f);
		Destroy (gameObject);
		foreach(GameObject temp in coinList){
			SpawnManager.Instance.AddObjectToPool(temp);
		}
	}
	
}
