/*
 * Holds a runner character's state: references to its control components, many public flags and
 * timers, and its lane position. ChangeTrack shifts the lane index, keeps it within -1..1 and
 * records the swipe direction. CheckTrack then uses that direction to move positionStand by one
 * lane and clears it. Start looks up the collider and skill components, and GetMoveDirection
 * passes path lookups to GroundManager.
 */
using UnityEngine;
public enum TurnDir
{
    NO=0,                    // 无转弯
    LEFT,                    // 左边转弯
    RIGHT,                   // 右边转弯
};

public class Character : MonoBehaviour
{
    public CharacterControl playerCtrl;                               // 角色控制
    [HideInInspector]
    public CharacterController characterController;      // 角色碰撞
    public SkillControl skillCtrl;                       // 技能控制

    /// <summary>
    /// Moves only one step per CheckTrack call: Left and Right can only switch to Middle, and only
    /// Middle can switch to either side.
    /// </summary>
    private Position positionStand;                       // 脚下踩到轨道位置
    private SwipeDir directInput;                         // 输入的方向指令
    [HideInInspector]
    public TurnDir turnInput;                             // 无尽 拐弯方向

    [HideInInspector]
    public float y;                                     // 角色Y轴坐标
    public Healthy healthy;
	public bool isAutoMove = false;
	public bool isAcc = false;
	public bool isAccUp = false; 
	public bool isCanShift = true;
    public bool isCanControl = true;
	public bool isSnowing = false;
	public bool isDriverTiger = false;
	
	public bool isInvicinble;

	/// <summary>
	/// ChangeTrack clamps this to -1, 0 or 1, but as a public field other code can still write any
	/// value.
	/// </summary>
	public int trackId;
    
	public bool isGrowUp;
	
    public bool isRideShark;
    public bool isShield;
    
    public bool isMagnet;

    public bool isMusic;
     
    public bool isSkillEquip;

    public bool isRide;
    public bool isRideStop;
    
	public bool isClimp;

    public bool isSpeedUp;
    public bool isJump;
    public bool isRoll;
    public bool isFly;
    public bool isInArir;
    public bool isFall;
    public bool isBounce;
    public bool isShiftMove;
    [DortanorInspectorLabel("噬魂术")]
    public bool isShipEat;
    [DortanorInspectorLabel("火球术")]
    public bool isShipFire;
    public bool isShot;
	
	public float rollTime;
	public float MaxRollTime = 1f;
	public float acceleratorTime;
	public float MaxAccTime = 0.6f;
	public float warpTime;
	public static float InvicinbleTime = 3f;
	[HideInInspector]
    public float flyHeight;
	[HideInInspector]
	public float flySpeedMultiplier;
	[HideInInspector]
    public float flySpeed;
	public float jumpTime;
	[HideInInspector]
    public float jump_y;
	[HideInInspector]
    public float cur_y;
	
    public bool isRunBack;
    public bool isReverse;
	public bool isDieByTrigger;
	public bool isRollLoop;
	public bool isDead;
	public bool isShootDoubleDamage = false;
	public float magnetDis = 25f;
	public float changeTrackTime = 0.5f;
	
    private Vector3 shiftDistance;           // 位移距离
    private Vector3 targetPosition;          // 目标位置
    private Vector3 moveDir;                 // 前进方向

    public void Start()
    {
        // Both lookups run on the same GameObject and replace any skillCtrl set in the Inspector.
        characterController = GetComponent<CharacterController>();
        skillCtrl = GetComponent<SkillControl>();
    }

    private void JumpSeccond()
    {
        // Adds to the current vertical velocity instead of replacing it. For example, with
        // verticalSpeed 10 and moveDir.y at 3, the result is 3 + 11.5 = 14.5.
        moveDir.y += playerCtrl.verticalSpeed * 1.15f;   // F1 跳跃速度于一段跳一致
    }
    /// <summary>
    /// 操作转移主角道路
    /// </summary>
    /// <param name="track"></param>
    public void ChangeTrack(int track)
	{	
        // The offset is added before the clamp. For example, trackId 1 plus track 1 gives 2, which
        // is clamped back to 1, yet directInput is still set to Right. Offsets other than ±1
        // change trackId but leave directInput as it is.
        trackId += track;

		if (trackId < -1) trackId = -1;
		else if (trackId > 1) trackId = 1;
		if (track == -1)
		{
			directInput = SwipeDir.Left;
		}
		else if (track == 1)
		{
			directInput = SwipeDir.Right;
		}		
	}

    /// <summary>
    /// 无尽操作， 拐弯
    /// </summary>
    /// <param name="turnInput"></param>
    public void SetTurnInput(TurnDir turnInput) {
        this.turnInput = turnInput;
    }

    /// <summary>
    /// 获取角色准备前往的方向, 节点的法线方向
    /// </summary>
    /// <returns></returns>
    public TrackInfo GetMoveDirection(Vector3 position) {
        // Passes the controller's changeCurGround flag and the controller itself, so the result
        // depends on the controller's current ground state.
        return GroundManager.Instance.GetMoveDirection(position, playerCtrl.changeCurGround, playerCtrl);
    }

    public int GetCurrrentTrackIdByPos() {
        return 0;
    }
    /// <summary>
    /// 判断脚下的轨道
    /// </summary>
    private void CheckTrack()
    {
        // A swipe toward the side the character is already on matches no branch, so positionStand
        // stays the same.
        if (positionStand == Position.Middle)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Right;
            }
            else if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Left;
            }
        }
        else if(positionStand == Position.Left)
        {
            if (directInput == SwipeDir.Right)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Middle;
            }
        }
        else if (positionStand == Position.Right)
        {
            if (directInput == SwipeDir.Left)
            {
                if (characterController.isGrounded)
                {
                    
                }
                positionStand = Position.Middle;
            }
        }

        if (directInput == SwipeDir.Down) {
           
        }
        // Clearing the input here means each swipe is used once. A Down swipe is cleared the same
        // way and does not change positionStand.
        directInput = SwipeDir.None;
    }
}
