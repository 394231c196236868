/*
 * Obstacle that drifts forward after init, loses one blood per hit, and removes itself after
 * LifeTime seconds or once its death animation ends. init must run before Update moves it or
 * OnObstacleHurt counts hits.
 */
using UnityEngine;
using System.Collections;

public class UIObstacleCtr : MonoBehaviour {

	[HowinInspectorLabel("存在时长")]
	public float LifeTime=4;
	[HowinInspectorLabel("移动速度")]
	public float	MoveSpeed=2;
	[HowinInspectorLabel("血量")]
	public int	Blood=5;
	
	
	Animation aniCtr;
	bool startFlag=false;
	bool canHit=true;
	
	Transform tr;
	Vector3 moveDir;
	float time;
	
	int tempBlood;
	
	[ContextMenu ("初始化")]
		public void init(int _blood=-1)
	{
		aniCtr=GetComponent<Animation>();
		
		tr = transform;
		time = 0;
		startFlag = true;
		moveDir = transform.forward;
		tr.position += moveDir;
		
	    // An argument of -1 falls back to the Inspector value Blood.
	    tempBlood = _blood==-1?Blood:_blood;
		
		canHit=true;
	}
	
	void Update()
	{
		if (startFlag)
		{
			time = time += Time.deltaTime;
			if (time > LifeTime)//precab到时间则销毁
			{
				Destroy(gameObject);     
			}
			else
			{
				 tr.Translate(moveDir * Time.deltaTime * MoveSpeed, Space.World);
				
			}
		}
	}
	
	public int OnObstacleHurt()
	{
		// With Blood 5, successive calls return 4, 3, 2, 1 and 0, then -1 once dead.
		int result=-1;
		
		if(canHit)
		{
			tempBlood--;
			result=tempBlood;
			if(tempBlood>0)
			{
				aniCtr.Play("受伤");
			}
			else
			{
				StartCoroutine("showDisappear");
				canHit=false;
			}
		}
		
		return result;
	}
	
	IEnumerator showDisappear()
	{
		aniCtr.Play("死亡");
		// Waits the full death clip before destroying.
		yield return new WaitForSeconds(aniCtr.GetClip("死亡").length);

		Destroy(gameObject);
	}
	
	public void OnDie()
	{
		StartCoroutine("showDisappear");
	}
	
	
	
}
