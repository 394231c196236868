/*
 * Plays the cart-pusher model's animations for one bound character. It filters global animator and
 * acceleration events down to that character and forwards them to an AnimatorControl that Awake
 * adds. Update periodically picks a random run-animation variant. init should be called after
 * Awake to bind the character; listeners are added in Start and removed in OnDestroy.
 */
using UnityEngine;

/* 推车人控制器
 */
public class DriverModelController : MonoBehaviour {

	#region Public Variables
	public Transform playerDriverBoneTrans;
	
	#endregion
	/// <summary>
	/// Every handler and Update call into this without a null check except onAnimatorEvent, so it
	/// must exist before any event arrives; Awake guarantees that.
	/// </summary>
	private AnimatorControl aniControl = null;
	//开始跑步3秒后就随机时间改变跑步动作
	public float changeRunAniTime = 3.0f;
	public int changeRunAniProb = 80;
    private Vector3 originalPos = Vector3.zero;
    //宠物飞起来的位置偏移
    private Vector3 flyOffsetPos = new Vector3(0, 0, 0);
    private float tempT = 0;
	
	private CharacterControl charactorCtrl;
	
	void Awake()
	{
		if(aniControl == null)
		{
            aniControl = gameObject.AddComponent<AnimatorControl>();
        }
		// The local position captured at wake is put back on every Fall_To_Ground event.
		originalPos = transform.localPosition;
	}
	
	public void init(CharacterControl _charactorCtrl)
	{
		charactorCtrl = _charactorCtrl;
		// A null argument binds to the player, so only the player's events pass the filters below.
		if(charactorCtrl == null)
			charactorCtrl = PlayerControl.Instance;
	}
	
	void Start () 
	{
		GameEventDispatcher.addListener("Player_Animator_Evt",onAnimatorEvent);	
		GameEventDispatcher.addListener("CHARACTER_ACC_EVT",onAccEvent);		
	}
	
	void OnDestroy()
	{
		GameEventDispatcher.removeListener("Player_Animator_Evt",onAnimatorEvent);
		GameEventDispatcher.removeListener("CHARACTER_ACC_EVT",onAccEvent);
	}
		
	/// <summary>
	/// 加速事件
	/// </summary>
	public void onAccEvent(object obj,GameEvent evt)
	{
		// Acceleration events for other characters are dropped; only a starting acceleration
		// (isAcc true) plays anything.
		if((evt as CharacterAccEvent).characterCtrl != charactorCtrl)
			return;
		if((evt as CharacterAccEvent).isAcc)
		{
			aniControl.playAcc();
		}
	}

	/// <summary>
	/// 动画事件处理
	/// </summary>
	public void onAnimatorEvent(object obj,GameEvent evt)
	{
		// The sender is compared by reference to the bound character, so before init only events
		// sent with a null sender get through.
		if(obj != charactorCtrl)
		    return;
		AnimatorEvent aniEvent = evt as AnimatorEvent;
        if (aniEvent == null)
        {
            return;
        }
        if (aniControl == null)
			return;
        switch(aniEvent.eventType)
        {
		case AnimatorEventType.HighJump:
			//飞行状态播跳起动画
			aniControl.playHighJump();
			break;
		case AnimatorEventType.Fall_To_Ground:
			//播刹车动画
			aniControl.playFallToGround();
			transform.localPosition = originalPos;
			break;
		case AnimatorEventType.Rise_To_Air:
			//播起飞动画
			aniControl.playRiseToAir();
			break;
		case AnimatorEventType.Jump:
			//播跳跃动画
			aniControl.playJump();
			break;
		case AnimatorEventType.Roll:
			//播翻滚动画
			aniControl.playRoll();
			break;
		case AnimatorEventType.Turn_Left:
			//播左转动画
			aniControl.playTurnLeft();
			break;
		case AnimatorEventType.Turn_Right:
			//播右转动画
			aniControl.playTurnRight();
			break;
		case AnimatorEventType.Hurt:
			break;
		case AnimatorEventType.Resurrection:
			//播复活动画
			aniControl.playResurrection(aniEvent.param);
			break;
		case AnimatorEventType.Use_Skill:
			//播放技能动画
			aniControl.playSkillAni(aniEvent.param);
			break;
		}
	}
	
	void Update () 
	{
		tempT += Time.deltaTime;
		// Worked example: with 3 seconds and probability 80, Random.Range(0,100) returns 0 to 99,
		// and values 0 to 80 pass, so the run animation changes with an 81% chance every 3
		// seconds.
		if(tempT >= changeRunAniTime)
		{
			tempT = 0;
			int prob = Random.Range(0,100);
			if(prob <= changeRunAniProb)
			{
				//只有1,2的动作
				int _index = Random.Range(1,3);
				aniControl.changeRunAni(_index);
			}
		}      
	}
	
}
