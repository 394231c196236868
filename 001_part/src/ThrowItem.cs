/*
 * Simulates a tossed coin bouncing in local space, then collects it. ResetAni sets the start side
 * and launch velocity. FixedUpdate applies gravity and rebounds at FloorPos.y until the bounces
 * run out or get too weak, then counts down StayTime. When the wait ends, onBounceAniEnd picks a
 * coin amount, shows its tip through KillBeastManager, adds the coins and tweens the item to
 * TargetPos. Completing that tween invokes the callback given to ResetAni. Pointer hover over the
 * item cuts the wait short.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class ThrowItem : MonoBehaviour, IPointerEnterHandler
{
    /// <summary>
    /// 抛出的力度
    /// </summary>
    [HowinInspectorLabel("抛出力度")]
    public float Power = 10;

    /// <summary>
    /// 抛出的角度
    /// </summary>
    [HowinInspectorLabel("抛出的角度")]
    public float Angle = 15;

    [HowinInspectorLabel("角度偏移")]
    public float AngleOffset = 1;

    /// <summary>
    /// 重力方向及力量
    /// </summary>
    private Vector3 GritySpeed = Vector3.zero;

    [HowinInspectorLabel("重力")]
    public float Gravity = -10;

    /// <summary>
    /// 衰减
    /// </summary>
    [HowinInspectorLabel("衰减率")]
    public float Damping = 0.6f;

    /// <summary>
    /// 弹跳次数
    /// </summary>
    [HowinInspectorLabel("弹跳次数")]
    public int BounceCount = 3;

    [HowinInspectorLabel("弹跳结束停留时间")]
    public float StayTime = 3;

    [HowinInspectorLabel("左起始")]
    public Vector3 FromPosL;

    [HowinInspectorLabel("右起始")]
    public Vector3 FromPosR;

    //弹力位置
    [HowinInspectorLabel("弹起位置")]
    public Vector3 FloorPos;

    [HowinInspectorLabel("移向的目标")]
    public Vector3 TargetPos;

    public int[] CoinNums;

    public SimpleTweenAni TrCurve;

    #region 弹力相关
    private bool changeFlag = false;
    private Vector3 MoveSpeed;
    private float dTime;
    private int tempCount;
    private float startAngle;
    private Quaternion tempAngle;
    private bool bounceFlag = true;
    private bool startMoveFlag = false;
    private bool stayflag = false;
    [HideInInspector]
    public float tempStayTime;
    private CallBack_Void aniEndCallback;
    #endregion 弹力相关

    public GameObject coinParticle;

    private void Start()
    {
    }

    private void FixedUpdate()
    {
        //弹跳
        if (bounceFlag)
        {
            if (tempCount > 0)
            {
                // changeFlag keeps one floor contact from counting twice while the item is still
                // below FloorPos.y.
                if ((transform.localPosition.y <= FloorPos.y) && (!changeFlag))
                {
                    // The rebound speed is the fall speed scaled by 1 - Damping and tilted by the
                    // launch angle. With Gravity -10, a fall of 1.2 s gives 12, and Damping 0.6
                    // leaves 4.8 upward.
                    MoveSpeed = tempAngle * new Vector3(0, -GritySpeed.y * (1.0f - Damping), 0);
                    // Resetting dTime restarts gravity's speed from zero for the new arc.
                    dTime = 0.0f;
                    changeFlag = true;

                    tempCount -= 1;
                    // A rebound of 1 or less ends bouncing early by forcing the count negative.
                    if ((MoveSpeed.y <= 1f) && (tempCount > 0))
                    {
                        tempCount = -1;
                    }
                }
                else
                {
                    // Gravity speed grows linearly with the time since launch or the last bounce.
                    // dTime is advanced in the same expression.
                    this.GritySpeed.y = this.Gravity * (this.dTime += Time.fixedDeltaTime);
                    this.transform.Translate(MoveSpeed * Time.fixedDeltaTime);
                    this.transform.Translate(GritySpeed * Time.fixedDeltaTime);
                    if (transform.localPosition.y > FloorPos.y)
                    {
                        changeFlag = false;
                    }
                }
            }
            else
            {
                // Reached when the count hits 0 or was forced to -1.
                bounceFlag = false;
                //弹跳结束，等候
                stayflag = true;
            }
        }

        if (stayflag)
        {
            // When OnClickItem zeroes tempStayTime, this wait ends on the next fixed step.
            tempStayTime -= Time.fixedDeltaTime;
            if (tempStayTime <= 0)
            {
                stayflag = false;
                startMoveFlag = true;
            }
        }

        if (startMoveFlag)
        {
            startMoveFlag = false;
            onBounceAniEnd();
        }
    }

    private void Update()
    {
        if (stayflag)
        {
        }
    }

    /// <summary>
    /// 重置动画
    /// </summary>
    public void ResetAni(bool toLeft = true, CallBack_Void callback = null)
    {
        bounceFlag = true;
        startMoveFlag = false;
        stayflag = false;
        tempStayTime = StayTime;
        aniEndCallback = callback;

        // TrCurve stays off until onBounceAniEnd plays it.
        TrCurve.enabled = false;

        transform.localEulerAngles = Vector3.zero;

        Vector3 _formPos = toLeft ? FromPosL : FromPosR;

        tempCount = BounceCount;
        transform.localPosition = _formPos;
        float _angleOffset = UnityEngine.Random.Range(-AngleOffset, AngleOffset);
        startAngle = Angle + _angleOffset;

        startAngle = toLeft ? startAngle : -startAngle;
        // The launch velocity is up rotated about z. Angle 15 with no offset and Power 10 gives
        // about (-2.59, 9.66, 0). The right side mirrors the angle to about (2.59, 9.66, 0).
        MoveSpeed = Quaternion.Euler(new Vector3(0, 0, startAngle)) * Vector3.up * Power;

        dTime = 0.0f;
        // Kept so that every rebound leans the same way as the launch.
        tempAngle = Quaternion.Euler(new Vector3(0, 0, startAngle));

    }

    void onBounceAniEnd()
    {
        //随机金币数量
        int _randomCount = UnityEngine.Random.Range(0, CoinNums.Length);
        // CoinNums must hold at least one value, and any entry can be picked.
        int _coinCount = CoinNums[_randomCount];

        Vector3 _pos = transform.localPosition;
        // The tip's x position is capped at 300.
        if (_pos.x > 300)
        {
            _pos.x = 300;
        }
        KillBeastManager.instance.ShowCoinNumTips(_coinCount, _pos);
        ItemManager.instance.AddItem(ItemID.金币, _coinCount);


        transform.DOLocalMove(TargetPos, 0.5f).OnStepComplete(onMoveToTarget);

        TrCurve.PlayForward();
        coinParticle.SetActive(true);
    }

    public void onMoveToTarget()
    {
        if (aniEndCallback != null)
        {
            aniEndCallback();
        }
    }

    //用户主动点击
    public void OnClickItem()
    {
        if (stayflag)
        {
            tempStayTime = 0;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (eventData.pointerEnter == this.gameObject)
        {
            OnClickItem();
        }

    }
}
