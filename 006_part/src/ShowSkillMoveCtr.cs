/*
 * Drives a skill projectile forward along its facing and spawns a hit effect when it touches an
 * obstacle that still counts the hit. Awake disables updates until Init arms the object. Init then
 * picks a visual and a start offset by index. Update advances the object until lifeTime passes. It
 * then either destroys the object or deactivates it and sets isAvailable, so the same instance can
 * be armed again.
 */
using UnityEngine;

public class ShowSkillMoveCtr : MonoBehaviour
{
	/// <summary>
	/// Only the entry chosen by Init's index, modulo the array length, stays active.
	/// </summary>
	public GameObject[] skillObjs;

	[HowinInspectorLabel("击中物体特效")]
	public GameObject HitEffect;
	[HowinInspectorLabel("击中特效位置偏移量(X轴)")]
	public int HitPosOffsetX;
	[HowinInspectorLabel("击中特效位置偏移量(Y轴)")]
	public int HitPosOffsetY;
	[HowinInspectorLabel("击中特效位置偏移量(Z轴)")]
	public int HitPosOffsetZ;

	[HowinInspectorLabel("不移动")]
	public bool dnotMove = false;
	[HowinInspectorLabel("移动前延迟时间")]
	public float MoveDelay = 0f;
	[HowinInspectorLabel("预制体移速")]
	public float speed = 20f;
	/// <summary>
	/// Extra forward distance chosen per index, added after Init's one-unit push.
	/// </summary>
	public float[] trackStartDistances;
	[HowinInspectorLabel("击中特效位置修正")]
	public Vector3 FixHitPos=Vector3.zero;

    [HideInInspector]
    public bool isAvailable=true;    

    private float lifeTime = 1;
	private Transform tr;
	private Vector3 moveDir;
	private float time;
	//是否销毁预制体
	private bool isDestroyPref;
	//开始标记
	private bool startFlag = false;
	

	void Awake()
	{
		// Keeps Update idle until Init is called.
		enabled = false;
	}

	public void Init(int index = 0, float duration = 2.5f, bool isDestroy = false)
	{
		enabled = true;
		gameObject.SetActive(true);
		isDestroyPref = isDestroy;

        isAvailable = false;
        
        // Asks any script on this object with a DisableScript method to turn off; nothing fails if
        // none has one.
        gameObject.SendMessage("DisableScript", SendMessageOptions.DontRequireReceiver);
		
		tr = transform;
		time = 0;
		lifeTime = duration;
		startFlag = true;
		moveDir = transform.forward;
		// Starts one unit ahead; with three offsets, index 5 then adds trackStartDistances[2].
		tr.position += moveDir;
		
		if (skillObjs != null && skillObjs.Length > 0)
		{
			int ind = index % skillObjs.Length;
			ShowSkillObjs(ind);
		}
		
		if (trackStartDistances != null && trackStartDistances.Length > 0)
		{
			int ind = index % trackStartDistances.Length;
			tr.position += moveDir * trackStartDistances[ind];
		}
	}

	void Update()
	{
		if (startFlag)
		{
			time = time += Time.deltaTime;
			if (time > lifeTime)
			{
				if (isDestroyPref) 
			    {
			    	Destroy(gameObject);
			    }
                else
                {
                    enabled = false;
                    gameObject.SetActive(false);
                    isAvailable = true;
                    startFlag = false;
                }
            }
            else
			{
				if(dnotMove)
				{
					
				}
				else
				{
					// Holds still for MoveDelay seconds, then moves speed units per second along
					// the facing captured in Init.
					if(time >MoveDelay)
						tr.Translate(moveDir * Time.deltaTime * speed, Space.World);
				}
				
			}
			
		}
	}
	
	/// <summary>
	/// 根据ShowIndex显示技能对象
	/// </summary>
	public void ShowSkillObjs(int ShowIndex)
	{
		if(skillObjs!=null)
		{
			for(int i=0; i<skillObjs.Length; i++)
			{
				if(i == ShowIndex)
				{
					skillObjs[i].SetActive(true);
				}
				else
				{
					skillObjs[i].SetActive(false);
				}
			}
		}
	}
	void OnTriggerEnter(Collider col)
	{
		
		if(col.CompareTag("Obstacle"))
		{
			UIObstacleCtr carOb= col.GetComponent<UIObstacleCtr>();
			
			// Spawns the effect only for a counted hit, whose result is non-negative, including 0
			// on the killing hit.
			if( carOb.OnObstacleHurt() >=0 )
			{
				GameObject go = Instantiate(HitEffect) as GameObject;
				go.transform.position = this.transform.position + FixHitPos;
				// Integer Random.Range excludes the upper bound, so an offset of 2 gives -2 to 1,
				// and 0 gives 0.
				int offsetX= Random.Range(-HitPosOffsetX,HitPosOffsetX);
				int offsetY= Random.Range(-HitPosOffsetY,HitPosOffsetY);
				int offsetZ= Random.Range(-HitPosOffsetZ,HitPosOffsetZ);
				Vector3 vec=go.transform.position;
				Vector3 resultV=new Vector3(vec.x+offsetX,vec.y+offsetY,vec.z+offsetZ);
				
				go.transform.position=resultV;
			}
		
		}
		
	}

}
