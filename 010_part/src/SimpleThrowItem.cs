/*
 * Plays a throw-and-bounce animation on this object's local position. autoPlay waits DelayTime,
 * picks a side from ThrowDic and calls ResetAni, which places the object at FromPos and sets a
 * tilted launch velocity. FixedUpdate then moves it under Gravity until it reaches FloorPos.y,
 * where it relaunches with damped speed. This repeats until the bounces run out, a bounce gets too
 * weak, or it falls below the screen. After StayTime it raises finishEvent and then the callback
 * passed to ResetAni.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

/// <summary>
///Ui弹跳抛出器
/// </summary>
public class SimpleThrowItem : MonoBehaviour {

    #region Settings
    
    [HowinInspectorLabel("抛出力度")]
    public float Power = 10.0f;
    [HowinInspectorLabel("抛出方向")]
    public ThrowDirection ThrowDic = ThrowDirection.向左抛出;
    [HowinInspectorLabel("抛出的角度")]
    public float Angle = 15.0f;
    [HowinInspectorLabel("角度偏移")]
    public float AngleOffset = 1.0f;

    [HowinInspectorLabel("起始位置")]
    public Vector3 FromPos;
    [HowinInspectorLabel("弹起位置")]
    public Vector3 FloorPos;
    [HowinInspectorLabel("重力")]
    public float Gravity = -10.0f;
    [HowinInspectorLabel("衰减率")]
    public float Damping = 0.6f;
    
    [HowinInspectorLabel("弹跳次数")]
    public int BounceCount = 3;
    [HowinInspectorLabel("弹跳结束停留时间")]
    public float StayTime = 3f;

    [HowinInspectorLabel("自动播放")]
    public bool IsAuto = true;
    [HowinInspectorLabel("延迟时间")]
    public float DelayTime = 0f;

    //重力
    private Vector3 GritySpeed = Vector3.zero;

    private Vector3 MoveSpeed;
    /// <summary>
    /// Set on a bounce so the floor check does not fire again until the object has risen back above
    /// FloorPos.y.
    /// </summary>
    private bool changeFlag = false;
    private float dTime;
    private bool bounceFlag = false;

    private bool startMoveFlag = false;
    private bool stayflag = false;

    /// <summary>
    /// Bounces left; it is set to -1 to end bouncing early when a bounce is too weak.
    /// </summary>
    private int tempCount = 0;
    private float startAngle;
    private Quaternion tempAngle;

    private CallBack_Void aniEndCallback;

    public UnityEvent finishEvent;
    #endregion

    void Start() {
        
    }

    [HideInInspector]
    public float tempStayTime = 0.0f;

    void OnEnable() {

        if (IsAuto) {
            StartCoroutine("autoPlay");
        }

      
    }

    IEnumerator autoPlay() {

          
            yield return new WaitForSeconds(this.DelayTime);

          
         

        #region 播放动画
        switch (ThrowDic)
        {

            case ThrowDirection.向左抛出:
                ResetAni();
                break;
            case ThrowDirection.向右抛出:
                ResetAni(false);
                break;

            case ThrowDirection.左右随机:

                // Range with int bounds excludes 100, so values 0 to 49, half of the 100 possible
                // values, throw to the left.
                int rd = UnityEngine.Random.Range(0, 100);
                ResetAni(rd < 50);
                break;
        }
        #endregion
    }

    void FixedUpdate() {

        if (bounceFlag) {

            if (tempCount > 0) {

                if (this.transform.localPosition.y <= FloorPos.y && !changeFlag) {

                    // The bounce speed comes from the gravity part of the velocity only. Hitting
                    // the floor with GritySpeed.y at -12 and Damping 0.6 gives 12 × 0.4 = 4.8
                    // upward, tilted by the launch angle.
                    MoveSpeed = tempAngle * new Vector3(0, -GritySpeed.y * (1.0f - Damping));

                    dTime = 0f;
                    changeFlag = true;
                    tempCount--;

                    // A bounce of 1 unit per second or less ends the bouncing at once instead of
                    // playing out the remaining count.
                    if (MoveSpeed.y <= 1.0f && tempCount > 0) { tempCount = -1; };

                }
                else {

                    // dTime restarts at each bounce, so the gravity speed builds up again from
                    // zero after every relaunch.
                    dTime += Time.fixedDeltaTime;

                    GritySpeed.y = Gravity * dTime;

                    // The launch or bounce speed and the gravity speed are both applied each step;
                    // the bounce step itself moves nothing.
                    this.transform.Translate(MoveSpeed * Time.fixedDeltaTime);

                    this.transform.Translate(GritySpeed * Time.fixedDeltaTime);

                    if (this.transform.localPosition.y > FloorPos.y)
                    {
                        changeFlag = false;
                    }

                    // Falling to -Screen.height or lower ends the bounce phase early and hands
                    // over to the stay timer.
                    if (this.transform.localPosition.y <= -Screen.height)
                    {

                        Debug.Log("超出屏幕范围(<=-" + Screen.height + ")");
                        bounceFlag = false;
                        this.stayflag = true;
                     }
                }

            }
            else
            {
                bounceFlag = false;
                this.stayflag = true;
            }


        }

        // The stay countdown runs only after bouncing ends; startMoveFlag then fires the end
        // callbacks once, in the same step.
        if (stayflag) {
            tempStayTime-=Time.fixedDeltaTime;
            if (tempStayTime <= 0) {
                stayflag = false;
                startMoveFlag=true;
            }
        }

        if (startMoveFlag) {
            startMoveFlag = false;
            onBounceAniEnd();
        }
    }

    public void ResetAni(bool toLeft = true, CallBack_Void callback = null)
    {

        bounceFlag = true;
        startMoveFlag = false;
        stayflag = false;
        tempStayTime = StayTime;
        aniEndCallback = callback;

        this.transform.localEulerAngles = Vector3.zero;
        Vector3 offset = FromPos;
        tempCount = BounceCount;
        this.transform.localPosition = offset;

        float randAngle = UnityEngine.Random.Range(-AngleOffset, AngleOffset);
        startAngle = Angle + randAngle;

        startAngle = toLeft ? startAngle : -startAngle;

        // Rotating up by startAngle about Z tilts the launch. Angle 15 plus a random 0.5 with
        // toLeft gives 15.5°, so with Power 10 MoveSpeed is about (-2.67, 9.64); throwing right
        // flips the sign of x.
        MoveSpeed = Quaternion.Euler(new Vector3(0, 0, startAngle)) * Vector3.up * Power;

        dTime = 0;

        // The same rotation is kept to tilt every later bounce.
        tempAngle = Quaternion.Euler(new Vector3(0, 0, startAngle)); 
         
    }

    void onBounceAniEnd()
    {

        // finishEvent runs before the per-call callback set in ResetAni.
        if (finishEvent != null) {
            finishEvent.Invoke();
        }

        if (aniEndCallback != null) {
            aniEndCallback();
        }
    }

    [ContextMenu("播放")]
    public void playAni() {
        StartCoroutine("autoPlay");
    }

}
